using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    /// <summary>
    /// This class is a wrapper for the RalnoVan.WiFi access point and network data group.  Currently,
    /// when we parse networks we have access to the network data group.  This class allows us to get 
    /// data for an access point that is in a network data group.
    /// </summary>
    internal sealed class DrawableAccessPoint
    {
        #region Private Members

        private IAccessPoint m_accessPoint;

        private INetworkDataGroup m_networkDataGroup;

        private bool m_hasLabelFlag;

        #endregion

        #region Internal Properties

        /// <summary>
        /// Private setter: other classes can read the access point but never replace it.
        /// </summary>
        internal IAccessPoint ItsAccessPoint { get; private set; }

        /// <summary>
        /// The network data group that holds this access point, kept beside it for lookups.
        /// </summary>
        internal INetworkDataGroup ItsNetworkDataGroup { get; private set; }

        /// <summary>
        /// Settable from outside the class, unlike the two references above, so the chart can
        /// record that this access point already carries a label.
        /// </summary>
        internal bool ItsHasLabelFlag { get; set; }

        #endregion
    }
}
