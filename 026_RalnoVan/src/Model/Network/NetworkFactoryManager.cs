using RalnoVan.Diagnostics;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// The goal of this class is to provide a single factory (dealing with a factory of factories)
    /// while obfuscating the details of the factory design.
    /// </summary>
    public abstract class NetworkFactoryManager
    {
        #region Init Code
        /// <summary>
        /// Chosen once in the static constructor and shared by every caller.
        /// </summary>
        private static readonly INetworkDataFactory sNetworkDataFactory;

        /// <summary>
        /// The instance of the internal network factory depends can depend on the enviornment. If on windowsXP, 
        /// {@link NetworkDataFactoryXP} will be used.  Otherwise, the Native Wifi 
        /// {@link NetworkDataFactory} will be used.  The default constructor for NetworkFactory is only
        /// to be called by this static constructor.
        /// </summary>
        static NetworkFactoryManager()
        {
            // XP gets the XP factory, and every other system gets the Native Wifi one.
            if (NetworkUtilities.IsXp())
            {
                sNetworkDataFactory = new NetworkDataFactoryXP();
                return;
            }
            sNetworkDataFactory = new NetworkDataFactory();
        }
        #endregion

        protected NetworkFactoryManager()
        {
        }

        public static INetworkDataFactory NetworkFactory
        {
            get { return sNetworkDataFactory; }
        }
        /// <summary>
        /// Disposes the shared instance; NetworkFactory keeps returning that same instance
        /// afterwards.
        /// </summary>
        public static void CloseFactory()
        {
            sNetworkDataFactory.Dispose();
        }
    }
}
