namespace Ralnovan.WiSpy
{
    /// <summary>
    /// The settings' name, kept as the other sweep settings keep theirs.
    /// </summary>
    public partial class SweepSettingsNetwork
    {
        public string Name { get; set; }
    }
}
