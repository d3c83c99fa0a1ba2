using System;
using Chanalyzer.Properties;
using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.InterfererIdentifier.Model;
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
            /// Drops the sample sweeps' device rows of an opened store; the identifiers stay. The SQLite
            /// store (053 InterfererIdentifierDataStore) does it with its RemoveAllSweeps, which the
            /// interface lacks; it is called by name so that this file does not wait for that class to
            /// build. A store without it, or with no file open, keeps nothing to drop.
            /// </summary>
            public void Clear()
            {
                Type type = store?.GetType();
                if (type == null || string.IsNullOrEmpty(type.GetProperty("ItsDataPath")?.GetValue(store) as string))
                {
                    return;
                }

                type.GetMethod("RemoveAllSweeps", Type.EmptyTypes)?.Invoke(store, null);
            }
        }
    }
}
