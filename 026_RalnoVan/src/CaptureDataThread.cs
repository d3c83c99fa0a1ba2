namespace RalnoVan
{
    /// <summary>
    /// The capture thread's device types, as 026's DensityController compares a session's device
    /// name with them: the first Wi-Spy, whose density view keeps its own frequency axis. The
    /// device's name is in no file, so the type is an opaque key of its own (its name).
    /// </summary>
    public static class CaptureDataThread
    {
        public const string CAPTURE_DEVICE_TYPE_WISPY_2GHZ = nameof(CAPTURE_DEVICE_TYPE_WISPY_2GHZ);
    }
}
