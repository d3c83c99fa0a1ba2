namespace RalnoVan.Controller
{
    /// <summary>
    /// The controller behind the Bluetooth identifier tab. The main form asks it to refresh when the
    /// active session changes; nothing in the code shows what a refresh recomputes, so it does nothing yet.
    /// </summary>
    public class BluetoothIdentifierCreationController
    {
        public void Refresh()
        {
        }
    }
}
