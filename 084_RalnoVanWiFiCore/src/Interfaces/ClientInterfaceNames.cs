namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// The names the client lists and events read a client by, over what it holds.
    /// </summary>
    public static class ClientInterfaceNames
    {
        extension(IClientDetails client)
        {
            /// <summary>The user's alias, else the address.</summary>
            public string ItsName => string.IsNullOrEmpty(client.Alias) ? client.ItsMacAddress?.ToString() : client.Alias;

            /// <summary>The device the client is: the client itself.</summary>
            public IClientDetails ItsDeviceInfo => client;
        }
    }
}
