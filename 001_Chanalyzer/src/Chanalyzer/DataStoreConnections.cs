using Chanalyzer.Properties;
using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.InterfererIdentifier.Model;
using RalnoVan.InterfererIdentifier.SqlStore;
using RalnoVan.Model.Interface;

namespace Chanalyzer
{
    /// <summary>
    /// The program's data stores reached by the kind of data they keep, as the kernel holds them under the
    /// store names of the settings (the names AppBindingsModule binds them by).
    /// </summary>
    internal static class DataStoreConnections
    {
        /// <summary>The store the Wi-Fi data is kept in.</summary>
        public static IDataStore Wifi =>
            DependencyInjection.Instance.ItsKernel.Get<IDataStore>(Settings.Default.DataStoreType);

        /// <summary>The store the interferer identifiers and their sample sweeps are kept in.</summary>
        public static IInterfererIdentifierDataStore Interferer =>
            DependencyInjection.Instance.ItsKernel.Get<IInterfererIdentifierDataStore>(Settings.Default.InterfererDataStoreType);

        extension(IDataStore store)
        {
            /// <summary>The store lets go of its data file (it is opened again before the next load).</summary>
            public void Clear() => store.Close();
        }

        extension(IInterfererIdentifierDataStore store)
        {
            /// <summary>
            /// Drops the sample sweeps' device rows of an opened SQLite store (053), the identifiers stay;
            /// a store with no file open keeps nothing to drop.
            /// </summary>
            public void Clear()
            {
                if (store is InterfererIdentifierDataStore sqlStore && !string.IsNullOrEmpty(sqlStore.ItsDataPath))
                {
                    sqlStore.RemoveAllSweeps();
                }
            }
        }
    }
}
