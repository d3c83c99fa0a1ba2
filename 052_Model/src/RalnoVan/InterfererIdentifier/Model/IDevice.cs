/*
 * Describes a device by name, optional id, and amplitude offset and resolution, and allows
 * cloning.
 */
namespace RalnoVan.InterfererIdentifier.Model
{
  public interface IDevice
  {
    float ItsAmplitudeOffset { get; set; }

    float ItsAmplitudeResolution { get; set; }

    long? ItsId { get; }

    string ItsName { get; set; }

    IDevice Clone();
  }
}
