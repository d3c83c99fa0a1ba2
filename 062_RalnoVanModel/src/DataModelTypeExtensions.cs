namespace RalnoVan.Model
{
    /// <summary>
    /// The binding name of each data model type: the sweep-device model and window are bound by the
    /// name "Sweep", the Wi-Fi ones by "Wifi".
    /// </summary>
    public static class DataModelTypeExtensions
    {
        /// <summary>
        /// The primary member name, also for a value reached through an alias (Mono may print the
        /// alias from ToString).
        /// </summary>
        public static string GetDescription(this DataModelType value)
        {
            switch (value)
            {
                case DataModelType.Sweep:
                    return nameof(DataModelType.Sweep);
                case DataModelType.Wifi:
                    return nameof(DataModelType.Wifi);
                default:
                    return value.ToString();
            }
        }
    }
}
