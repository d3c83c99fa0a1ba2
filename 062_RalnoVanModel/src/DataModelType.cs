namespace RalnoVan.Model
{
    /// <summary>
    /// Zero is the default an unset field of this enum takes, so it stands for Unknown.
    /// </summary>
    public enum DataModelType
    {
        Unknown = 0,

        Recording = 1,

        Sweep = 2,

        Json = 3
    }
}
