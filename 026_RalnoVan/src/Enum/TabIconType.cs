/*
 * Names eleven tab icon kinds, numbered by declaration order from Learn.
 */
namespace RalnoVan.Enum
{
  public enum TabIconType
  {
    Learn,
    Interferers,
    Channel,
    NetworkTable,
    NetworkGraph,
    Utilization,
    Lab,
    DeviceFinder,
    Notes,
    Markers,
    Snapshot,
  };
}
