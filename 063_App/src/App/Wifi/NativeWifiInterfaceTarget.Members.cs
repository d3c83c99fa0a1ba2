namespace App.Wifi
{
    internal sealed partial class NativeWifiInterfaceTarget
    {
        /// <summary>
        /// Caches the adapter's identity, which the WLAN interface reports.
        /// </summary>
        private void Init()
        {
            _guid = _interface.InterfaceGuid;
            _description = _interface.InterfaceDescription;
        }
    }
}
