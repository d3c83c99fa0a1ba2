namespace RalnoVan.Model
{
    /// <summary>
    /// Zero is the default an unset field of this enum takes, so it stands for Unknown.
    /// </summary>
    public enum DataModelType
    {
        Unknown = 0,

        /// <summary>
        /// The older name for a type not read yet (a file whose manifest marks no capture type).
        /// </summary>
        Unset = Unknown,

        Recording = 1,

        /// <summary>
        /// The alias provider's name for a recording being played back from a file.
        /// </summary>
        Playback = Recording,

        Sweep = 2,

        /// <summary>
        /// The player's and the views' name for the sweep-device model (bound by the name "Sweep").
        /// </summary>
        SweepDevice = Sweep,

        /// <summary>
        /// The main form's name for the sweep-device (spectrum) model.
        /// </summary>
        Spectrum = Sweep,

        /// <summary>
        /// The main form's name for the model a live capture logs into: the sweep-device model.
        /// </summary>
        Live = Sweep,

        Json = 3,

        /// <summary>
        /// The Wi-Fi data model (bound by the name "Wifi").
        /// </summary>
        Wifi = 4,

        WiFi = Wifi,

        /// <summary>
        /// A real-time spectrum analyser's model (the active density controller clears its Wi-Fi table for it).
        /// </summary>
        RTSA = 5,

        /// <summary>
        /// A capture whose feature manifest marks it "x2".
        /// </summary>
        X2 = 6,

        /// <summary>
        /// No data model: a file that cannot be opened.
        /// </summary>
        None = 7,

        /// <summary>
        /// A data window that only shows (views) the data of a model; the Wi-Fi controller refreshes its table
        /// from the active session only while the provider's window is of this type.
        /// </summary>
        View = 8,

        /// <summary>
        /// A playback source read from an older file of the suite; the Wi-Fi table allows no alias editing for it.
        /// </summary>
        OldRalnoVanFile = 9
    }
}
