using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// One capture adapter as a scanner lists it.
    /// </summary>
    public class AdapterInfo : BaseAdapterInfo
    {
        public string ItsId { get; }

        public ScannerTypes ItsScannerType { get; }

        public AdapterInfo(string name, string id, ScannerTypes scannerType) : base(name)
        {
            ItsId = id;
            ItsScannerType = scannerType;
        }

        public override string ToString()
        {
            return ItsName;
        }
    }
}
