namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// Replaces names and addresses with stand-in values for anonymous exports.
    /// Its one implementation imports it from RalnoVan.WiFi.Core.Interfaces.
    /// </summary>
    public interface IAnonymousInfoService
    {
        void Initialize();
        string GetAnonymousSSID(string ssid);
        string GetRandomOrg();
        string GetRandomUser();
        void AnonymizeLastThreeAddressBytes(byte[] macAddressBytes);
    }
}
