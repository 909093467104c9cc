/*
 * Three ordered security levels: low, medium, high.
 */
namespace Game
{
    public enum SecurityLevel { Low, Medium, High };
}
