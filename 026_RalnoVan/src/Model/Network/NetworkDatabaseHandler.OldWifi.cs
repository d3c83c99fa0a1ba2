namespace RalnoVan.Model.Network
{
    public sealed partial class NetworkDatabaseHandler
    {
        /// <summary>
        /// The oldest Wi-Fi manager's handler: the factory manager's factory, logging to the
        /// program's default database.
        /// </summary>
        public NetworkDatabaseHandler()
            : this(NetworkFactoryManager.NetworkFactory, FileManager.Instance.DefaultDatabase)
        {
        }
    }
}
