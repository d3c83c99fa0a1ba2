namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// Types of incoming data to the Data Model.
    /// </summary>
    public enum DataElementType
    {
        /// <summary>
        /// IDataElement has no surfaces.
        /// </summary>
        Wifi = 0,

        /// <summary>
        /// IDataElement has surfaces.
        /// </summary>
        Sweep = 1,

        /// <summary>
        /// note elements
        /// </summary>
        Note = 5,

        /// <summary>
        /// a sweep kept as it came (the sweep-device elements' default)
        /// </summary>
        Valid = 6,

        /// <summary>
        /// spectrum sweeps (the density processor's and the recording upgrade's name for Valid)
        /// </summary>
        Spectrum = Valid
    }
}
