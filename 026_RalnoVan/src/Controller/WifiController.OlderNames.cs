namespace RalnoVan.Controller
{
    public partial class WifiController
    {
        /// <summary>
        /// The main form's older name for the inverse of ItsWifiAdapterSelectedFlag: it disables the
        /// controller when the Wi-Fi adapter menu holds no usable adapter, and enables it when one is picked.
        /// </summary>
        public bool Disabled
        {
            get { return !ItsWifiAdapterSelectedFlag; }
            set { ItsWifiAdapterSelectedFlag = !value; }
        }
    }
}
