namespace RalnoVan
{
    /// <summary>
    /// The capture thread's device types, as 026's DensityController compares a session's device
    /// name with them: the first Wi-Spy, whose density view keeps its own frequency axis. (The
    /// name is a guess: no built session info names that device.)
    /// </summary>
    public static class CaptureDataThread
    {
        public const string CAPTURE_DEVICE_TYPE_WISPY_2GHZ = "WiSpy 2.4GHz";
    }
}
