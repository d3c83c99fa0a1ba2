namespace RalnoVan.WiPry.Interfaces
{
    /// <summary>
    /// The strategy that picks the configs a WiPry device runs; the Tonic device manager holds one.
    /// </summary>
    public interface IWiPryDeviceConfigStrategy
    {
    }
}
