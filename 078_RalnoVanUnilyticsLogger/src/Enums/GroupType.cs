namespace RalnoVan.UnilyticsLogger.Enums
{
    /// <summary>
    /// Group types as the usage log names them. Its one caller (060 WifiLogger) only aliases the
    /// type and reads no value, so none is declared.
    /// </summary>
    public enum GroupType
    {
    }
}
