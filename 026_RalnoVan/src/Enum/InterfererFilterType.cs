/*
 * Lists six interferer filter kinds, numbered by declaration order from zero.
 */
namespace RalnoVan.Enum
{
  public enum InterfererFilterType
  {
    DeviceTypeInclusive,
    DeviceTypeExclusive,
    Severity,
    DutyCycle,
    DBM,
    ShowInactive,
  }
}
