/*
 * Three ordered levels of business impact: low, medium, high.
 */
namespace Game
{
  public enum BusinessImpact { Low, Medium, High };
}
