/// <summary>
/// Names of the legacy spectrum device service and its executable, composed by the bootstrapper
/// as "SpectrumDevice" and "SpectrumDeviceExe". The real names are not in the code base; each
/// value is an opaque key of its own.
/// </summary>
internal static class WifiConstants
{
    internal const string SdWifiServices = nameof(SdWifiServices);
    internal const string SdWifiExe = nameof(SdWifiExe);
}
