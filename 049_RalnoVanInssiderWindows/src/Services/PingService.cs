/*
 * Finds devices on the local subnet by pinging every address that shares the first three octets of
 * the local IP, then reading the system ARP cache and passing IP/MAC pairs for new devices to the
 * network collections. Start and Stop control one background thread that repeats this scan every
 * 20 seconds until it is interrupted, and Dispose stops it. Entries in arpTable persist across
 * scans and are never removed here, so each stored entry is passed to DeviceClicked again on every
 * pass.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.Networking.Interfaces;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export, Export(typeof(INetworkDiscoveryService))]
    public class PingService : INetworkDiscoveryService, IDisposable
    {
        private readonly IEventAggregator eventAggregator;
        private readonly INetworkCollections networkCollections;
        private readonly IWiFiCollectionsService wiFiCollections;
        private ConcurrentDictionary<ulong, IClientDetails> seenDevices;
        /// <summary>
        /// Keyed by IP string and filled in ParseArpTable; it only grows for the life of the
        /// service.
        /// </summary>
        private ConcurrentDictionary<string, ArpEntity> arpTable;
        /// <summary>
        /// Null until a thread is started and again after a stop; StartMonitorThread will not
        /// create a second thread while this one is alive.
        /// </summary>
        internal Thread monitorThread;

        [ImportingConstructor]
        public PingService(IEventAggregator eventAggregator, INetworkCollections networkCollections, IWiFiCollectionsService wiFiCollections)
        {
            this.eventAggregator = eventAggregator;
            this.networkCollections = networkCollections;
            this.wiFiCollections = wiFiCollections;
            // Initialize runs here so both dictionaries exist before any scan can start.
            this.Initialize();
            this.Terminate();
        }

        private void Initialize() 
        {
            this.seenDevices = wiFiCollections.GetSeenDeviceDictionary();
            this.arpTable = new ConcurrentDictionary<string, ArpEntity>();
        }

        private void Terminate() {}

        public void StartDiscoveringLocalNetworkDevices()
        {
            this.StartMonitorThread();
        }

        public void StopDiscoveringLocalNetworkDevices()
        {
            this.StopMonitorThread();
        }

        private void StartMonitorThread()
        {
            if (this.monitorThread != null)
            {
                if (this.monitorThread.IsAlive)
                {
                   LogHelper.Logger.Warning("Starting the ZeroConf Service when it is already running"); 
                   return;
                }
            }
            this.monitorThread = new Thread(Monitor);
            this.monitorThread.Start();
        }

        private void StopMonitorThread()
        {
            if (this.monitorThread != null && this.monitorThread.IsAlive)
            {                
                this.monitorThread.Interrupt();
                // Interrupt wakes the thread out of Thread.Sleep so Monitor leaves its loop; if
                // the thread is mid-scan and has not ended within 500 ms, it is aborted instead.
                if (!this.monitorThread.Join(500))
                {
                    this.monitorThread.Abort();
                }
            }
            else
            {
                LogHelper.Logger.Warning("Stopping the monitor thread when it is not scanning.");
                return;
            }
            // Cleared only after a stop attempt, so the next start creates a fresh thread.
            this.monitorThread = null;
        }

        private void Monitor()
        {
            try
            {
                // Each pass runs one scan and then waits 20 seconds; an interrupt or abort during
                // either step ends the loop.
                while (true)
                {
                    try
                    {
                        MonitorNetwork();
                        Thread.Sleep(20000);
                    }
                    catch (ThreadInterruptedException)
                    {
                        break;
                    }
                    catch (ThreadAbortException)
                    {
                        break;
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
                string message = "Unexpected error while searching for network devices.";

                BannerDetails bannerDetails = BannerHelper.CreateBanner("\xE927", message, 3, true, false);

                this.eventAggregator.GetEvent<ShowBannerRequestEvent>().Publish(bannerDetails);
            }
        }

        internal void MonitorNetwork()
        {
            // Without a local IP there is no range to derive, so the pass does nothing.
            if (!string.IsNullOrEmpty(this.networkCollections.NetworkInfo.LocalIP))
            {
                List<string> networkRange = this.PossibleNetworkRange(this.networkCollections.NetworkInfo.LocalIP);
                foreach (var ip in networkRange)
                {
                    // Addresses already known as clients are skipped and not pinged.
                    IClientDetails client = this.networkCollections.GetClient(ip);
                    if (client != null)
                    {
                        continue;
                    }
                    PingHost(ip);
                }
                // The pings are asynchronous, so this short pause gives replies time to reach the
                // OS ARP cache before it is read.
                Thread.Sleep(50);
                ParseArpTable();

                // ToList takes a snapshot, so the reporting loop works on a fixed list.
                foreach (var unseenDevice in this.arpTable.Values.ToList())
                {
                    this.networkCollections.DeviceClicked(unseenDevice.IpAddress, unseenDevice.MacAddress);
                }
            }
        }
        private List<string> PossibleNetworkRange(string address)
        {
            string[] stringIpAddress = address.Split('.');
            if (stringIpAddress.Length != 4)
            {
                return new List<string>();
            }
            List<string> addressRange = new List<string>();
            for (int i = 1; i <= 255; i++)
            {
                // Create Address.
                string newAddress = string.Format("{0}.{1}.{2}.{3}", stringIpAddress[0], stringIpAddress[1], stringIpAddress[2], i);
                // Check whether the address also equals the local address.
                if (address.Equals(newAddress))
                {
                    continue;
                }
                addressRange.Add(newAddress);
            }

            return addressRange;
        }

        private void PingHost(string ipAddress)
        {
            try
            {
                // Each ping has a 50 ms timeout, and any exception is swallowed so one address
                // cannot stop the sweep.
                using (Ping ping = new Ping())
                {
                    ping.SendAsync(ipAddress, 50);
                }
            }
            catch (Exception) 
            {}
        }

        internal void ParseArpTable()
        {
            ProcessStartInfo info = new ProcessStartInfo("arp", "-a");
            info.RedirectStandardOutput = true;
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            Process arpProcess = Process.Start(info);
            // ReadToEnd blocks until arp closes its output, so the whole table is read at once.
            string arpList = arpProcess?.StandardOutput.ReadToEnd();
            arpProcess?.Dispose();

            foreach (var entity in this.ParseArpOutput(arpList))
            {
                // Only IPs the collections report as new are kept. If an IP appears twice, the
                // first entry stays because existing keys are not replaced.
                if (!this.networkCollections.IsNewDevice(entity.IpAddress))
                {
                    continue;
                }
                if (!this.arpTable.ContainsKey(entity.IpAddress))
                {
                    this.arpTable.TryAdd(entity.IpAddress, entity);
                }
            }
        }

        private List<ArpEntity> ParseArpOutput(string arpOutput)
        {
            string[] lines = arpOutput.Split('\n');            

            return lines.Where(l => !string.IsNullOrWhiteSpace(l))
                .Select(line => Regex.Split(line, "\\s+")
                    .Where(c => !string.IsNullOrWhiteSpace(c)).ToList())
                .Where(l => l.Count == 3 && l[1].Split('-').Length == 6)
                .Select(f => new ArpEntity
                {
                    IpAddress = f[0],
                    MacAddress = new RalnoVan.WiFi.Models.MacAddress(f[1].Replace('-', ':').ToUpper()),
                    Type = f[2]
                }).ToList();
        }
        /// <summary>
        /// Stopping when no thread is running only logs a warning.
        /// </summary>
        public void Dispose()
        {
            this.StopMonitorThread();
        }
    }
}
