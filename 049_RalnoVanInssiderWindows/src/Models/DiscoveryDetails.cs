using System.Collections.Generic;

namespace RalnoVan.Inssider.Windows.Models
{
    /// <summary>
    /// What the local network's discovery learned about a client: the Zeroconf services it announced, each with its
    /// properties (null for a service only browsed).
    /// </summary>
    public class DiscoveryDetails
    {
        public Dictionary<string, Dictionary<string, string>> ZeroConfServices { get; } = new Dictionary<string, Dictionary<string, string>>();
    }
}
