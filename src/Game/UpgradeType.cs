/*
 * Kinds of upgrade, with None for no upgrade.
 */
namespace Game
{
    public enum UpgradeType
    {
        None,
        Infrastructure,
        PrivateCloud,
        PublicCloud
    }
}
