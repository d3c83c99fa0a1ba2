// Stand-in for Zeroconf (not served by any registry here): a plain mDNS browser that sends nothing onto the network and finds only the hosts handed to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace Zeroconf
{
    /// <summary>
    /// Browses and resolves services. No multicast query is sent: the hosts it knows are those
    /// handed to it through Announce (by a test or a try), so on its own it finds nothing. A scan
    /// still takes its scan time, so callers that repeat scans do not spin.
    /// </summary>
    public static class ZeroconfResolver
    {
        private static readonly TimeSpan DefaultScanTime = TimeSpan.FromSeconds(2);
        private static readonly Dictionary<string, IZeroconfHost> KnownHosts = new Dictionary<string, IZeroconfHost>();
        private static readonly Subject<ServiceAnnouncement> Announcements = new Subject<ServiceAnnouncement>();

        /// <summary>Hands a host to the resolver (keyed by Id) and announces it to the listeners.</summary>
        public static void Announce(IZeroconfHost host)
        {
            if (host == null)
                throw new ArgumentNullException(nameof(host));
            lock (KnownHosts)
                KnownHosts[host.Id ?? string.Empty] = host;
            Announcements.OnNext(new ServiceAnnouncement(host));
        }

        /// <summary>Forgets every host handed so far.</summary>
        public static void ForgetAll()
        {
            lock (KnownHosts)
                KnownHosts.Clear();
        }

        /// <summary>Announcements of hosts handed from now on.</summary>
        public static IObservable<ServiceAnnouncement> ListenForAnnouncementsAsync()
        {
            return Announcements.AsObservable();
        }

        /// <summary>The service types on offer, each with the ids of the hosts that offer it.</summary>
        public static Task<ILookup<string, string>> BrowseDomainsAsync()
        {
            ILookup<string, string> domains = Snapshot()
                .SelectMany(h => h.Services.Keys.Select(type => new { type, h.Id }))
                .ToLookup(x => x.type, x => x.Id);
            return Task.FromResult(domains);
        }

        /// <summary>
        /// After the scan time, the known hosts offering any of the protocols, each also handed to
        /// the callback. Retries have nothing to repeat here, since no query is lost.
        /// </summary>
        public static async Task<IReadOnlyList<IZeroconfHost>> ResolveAsync(IEnumerable<string> protocols, TimeSpan scanTime, int retries, int retryDelayMilliseconds, Action<IZeroconfHost> callback, CancellationToken cancellationToken)
        {
            var wanted = protocols.ToList();
            await Task.Delay(ScanTime(scanTime), cancellationToken).ConfigureAwait(false);
            var found = Offering(wanted);
            if (callback != null)
                foreach (var host in found)
                    callback(host);
            return found;
        }

        /// <summary>A scan for one protocol: after the scan time, the known hosts offering it, then completion.</summary>
        public static IObservable<IZeroconfHost> Resolve(string protocol, TimeSpan scanTime, int retries, int retryDelayMilliseconds)
        {
            return Observable.Timer(ScanTime(scanTime)).SelectMany(_ => Offering(new[] { protocol }));
        }

        private static TimeSpan ScanTime(TimeSpan scanTime)
        {
            return scanTime > TimeSpan.Zero ? scanTime : DefaultScanTime;
        }

        private static List<IZeroconfHost> Snapshot()
        {
            lock (KnownHosts)
                return KnownHosts.Values.ToList();
        }

        private static List<IZeroconfHost> Offering(IList<string> protocols)
        {
            return Snapshot()
                .Where(h => h.Services.Any(s => protocols.Contains(s.Key) || protocols.Contains(s.Value.ServiceName)))
                .ToList();
        }
    }
}
