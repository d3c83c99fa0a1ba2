namespace RalnoVan.Model
{
    /// <summary>
    /// Zero is the default an unset field of this enum takes, so it stands for Unknown.
    /// </summary>
    public enum DataModelType
    {
        Unknown = 0,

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

        Json = 3,

        /// <summary>
        /// The Wi-Fi data model (bound by the name "Wifi").
        /// </summary>
        Wifi = 4,

        WiFi = Wifi,

        /// <summary>
        /// A real-time spectrum analyser's model (the active density controller clears its Wi-Fi table for it).
        /// </summary>
        RTSA = 5
    }
}
