using System;

namespace RalnoVan.Monolith.Windows {
    internal sealed partial class ProBootstrapper : IDisposable {
        /// <summary>
        /// Releases what the bootstrapper holds open: the data model, the SQLite connection and the trace listener.
        /// </summary>
        public void Dispose() {
            if (_disposed)
                return;
            _disposed = true;
            _wsxDataModel?.Dispose();
            _sqliteConnection?.Dispose();
            _traceListener?.Dispose();
        }
    }
}
