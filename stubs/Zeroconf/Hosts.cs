// Stand-in for Zeroconf (not served by any registry here): the host and service records a browse finds.
using System.Collections.Generic;
using System.Linq;

namespace Zeroconf
{
    /// <summary>One advertised service of a host.</summary>
    public interface IService
    {
        /// <summary>Full instance name, e.g. "printer1._printer._tcp.local.".</summary>
        string Name { get; }

        /// <summary>Service type, e.g. "_printer._tcp.local.".</summary>
        string ServiceName { get; }

        int Port { get; }

        /// <summary>The service's TXT property sets.</summary>
        IReadOnlyList<IReadOnlyDictionary<string, string>> Properties { get; }
    }

    /// <summary>A host found on the network with its services, keyed by service type.</summary>
    public interface IZeroconfHost
    {
        string Id { get; }

        string DisplayName { get; }

        string IPAddress { get; }

        IReadOnlyDictionary<string, IService> Services { get; }
    }

    /// <summary>A host announcing itself.</summary>
    public class ServiceAnnouncement
    {
        public ServiceAnnouncement(IZeroconfHost host)
        {
            Host = host;
        }

        public IZeroconfHost Host { get; }
    }

    /// <summary>A service record, made by whoever hands hosts to the resolver.</summary>
    public class Service : IService
    {
        public string Name { get; set; }

        public string ServiceName { get; set; }

        public int Port { get; set; }

        public IReadOnlyList<IReadOnlyDictionary<string, string>> Properties { get; set; } = new List<IReadOnlyDictionary<string, string>>();

        public override string ToString()
        {
            var sets = Properties.Select(set => "[" + string.Join(", ", set.Select(p => p.Key + "=" + p.Value)) + "]");
            return $"Service: {Name} Port: {Port} Properties: {string.Join(" ", sets)}";
        }
    }

    /// <summary>A host record, made by whoever hands hosts to the resolver.</summary>
    public class ZeroconfHost : IZeroconfHost
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string IPAddress { get; set; }

        public IReadOnlyDictionary<string, IService> Services { get; set; } = new Dictionary<string, IService>();

        public override string ToString()
        {
            return $"{Id} ({DisplayName}): {string.Join(", ", Services.Keys)}";
        }
    }
}
