using System;

namespace RalnoVan.Controller
{
    /// <summary>
    /// The controller behind the Bluetooth identifier tab. The main form asks it to refresh when the
    /// active session changes; whoever shows its results listens to <see cref="Refreshed"/>.
    /// </summary>
    public class BluetoothIdentifierCreationController
    {
        public event EventHandler Refreshed;

        public void Refresh()
        {
            Refreshed?.Invoke(this, EventArgs.Empty);
        }
    }
}
