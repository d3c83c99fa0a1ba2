/*
 * Names nine network filter kinds, numbered implicitly from zero in declaration order.
 */
namespace RalnoVan.Wifi.Filters.Controllers
{
    public enum NetworkFilterType
    {
        /// <summary>
        /// Value 0, so it is also the default.
        /// </summary>
        ChannelBand,
        Rssi,
        SsidInclude,
        SsidExclude,
        MacAddress,
        NetworkType,
        Security,
        PhyType,
        HiddenSsid
    }
}
