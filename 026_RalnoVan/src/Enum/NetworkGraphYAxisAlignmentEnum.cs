/*
 * Chooses which side of the network graph holds the y axis.
 */
namespace RalnoVan.Enum
{
  public enum NetworkGraphYAxisAlignmentEnum
  {
    Left,
    Right
  }
}
