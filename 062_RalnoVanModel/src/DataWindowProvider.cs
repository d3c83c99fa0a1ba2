using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// Holds the data window that playback currently moves, and the Wi-Fi window that follows it, for
    /// the controllers and views that read them without being handed one. Whoever switches the data
    /// source sets them; readers must allow for null before that.
    /// </summary>
    public static class DataWindowProvider
    {
        private static readonly object Lock = new object();
        private static IDataWindow _dataWindow;
        private static IDataWindow _wifiDataWindow;
        private static DataModelType _dataWindowType;

        /// <summary>
        /// The window the player moves (the sweep-device window, or the Wi-Fi one in Wi-Fi playback).
        /// </summary>
        public static IDataWindow ItsDataWindow
        {
            get { lock (Lock) { return _dataWindow; } }
            set { lock (Lock) { _dataWindow = value; } }
        }

        /// <summary>
        /// The Wi-Fi window, moved together with a sweep-device window.
        /// </summary>
        public static IDataWindow ItsWifiDataWindow
        {
            get { lock (Lock) { return _wifiDataWindow; } }
            set { lock (Lock) { _wifiDataWindow = value; } }
        }

        /// <summary>
        /// Sets the window the player moves together with the type of model it shows.
        /// </summary>
        public static void SetDataWindow(IDataWindow dataWindow, DataModelType dataWindowType)
        {
            lock (Lock)
            {
                _dataWindow = dataWindow;
                _dataWindowType = dataWindow == null ? DataModelType.Unknown : dataWindowType;
            }
        }

        /// <summary>
        /// The type of model ItsDataWindow shows; Unknown while no window is set.
        /// </summary>
        public static DataModelType GetDataWindowType()
        {
            lock (Lock)
            {
                return _dataWindow == null ? DataModelType.Unknown : _dataWindowType;
            }
        }
    }
}
