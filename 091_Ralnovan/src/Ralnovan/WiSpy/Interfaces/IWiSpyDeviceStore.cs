using System.Collections.Generic;

namespace RalnoVan.WiSpy.Interfaces
{
    /// <summary>
    /// Opens, lists and closes connected WiSpy devices; Open must come before listing.
    /// </summary>
    public interface IWiSpyDeviceStore
    {
        /// <summary>
        /// Flag signifying if the IWiSpyDeviceStore has been opened.
        /// </summary>
        bool ItsOpenFlag { get; set; }

        /// <summary>
        /// Opens the store. Once opened the store loads the WiSpy devices.
        /// </summary>
        /// <param name="autoConfig">Indicates if the detected WiSpy devices should be automatically configured.</param>
        [System.Obsolete("No need to pass autoConfig flag anymore, use overloaded Open method")]
        void Open(bool autoConfig, Dictionary<string, object> config = null);

        /// <summary>
        /// Returns a list of WiSpy devices that are still connected after executing WiSpySpectrometer.GetDevices(true).
        /// Requires Chanalyzer to have been launched previously.
        /// </summary>
        List<ISweepDevice> GetConnectedWispyDevices();

        /// <summary>
        /// Closes the store. Once closed, the store does not retain a reference to the WiSpy devices, that may have been in it. And all actively scanning devices are closed.
        /// </summary>
        void Close();
        /// <summary>
        /// Preferred Open overload; config may be null.
        /// </summary>
        void Open(Dictionary<string, object> config = null);
    }
}
