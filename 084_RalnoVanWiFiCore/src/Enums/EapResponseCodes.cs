namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// The code of an EAP packet (RFC 3748), shown after the EAP frame labels.
    /// </summary>
    public enum EapResponseCodes
    {
        Request = 1,
        Response = 2,
        Success = 3,
        Failure = 4
    }
}
