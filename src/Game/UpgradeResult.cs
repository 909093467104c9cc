/*
 * Possible outcomes of applying an upgrade.
 */
namespace Game
{
    public enum UpgradeResult
    {
        None,
        Success,
        PartialSuccess,
        FailureNeedSecure,
        FailureNoUpgradeApplied
    };
}
