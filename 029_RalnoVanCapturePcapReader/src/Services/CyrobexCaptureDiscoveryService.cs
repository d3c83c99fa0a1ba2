/*
 * Finds capture services on the network in two ways and turns each find into a started capture
 * device. The first way browses for the advertised service type with Zeroconf. The second way
 * pings the first host address of each local Ethernet IPv4 subnet on a timer. Both produce
 * CyrobexCaptureDevice objects, which DetectContinuous merges, checks for a pending service
 * update, initializes and starts. A static "address:port" cache shared by all instances keeps a
 * device from being built twice while it is being set up. Entries leave the cache on failure, on
 * update, or when a device reports ready, so the device can be found again later.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger;
using Zeroconf;
using Log = RalnoVan.Cloud.Services.Log;

namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// Exported to MEF under ICaptureDiscoveryService, so consumers resolve it through that
    /// interface.
    /// </summary>
    [Export(typeof(ICaptureDiscoveryService))]
    public class CyrobexCaptureDiscoveryService : ICaptureDiscoveryService, IDisposable
    {
        /// <summary>
        /// Only Zeroconf services whose name contains this string are accepted, and subnet-scan
        /// devices use it as both their name and their rank key.
        /// </summary>
        private const string SERVICE_TYPE = "_cyrobex_capture._tcp.local.";
        private static readonly TimeSpan SubnetScanInterval = TimeSpan.FromSeconds(ArrayLoader.DoubleAt(0));
        private static readonly int ServicePort = ArrayLoader.IntAt(17);
        /// <summary>
        /// Holds one Zeroconf hit before it becomes a device; Name is the key of the host's
        /// services map.
        /// </summary>
        internal struct DiscoveryCandidate
        {
            public IPAddress Address;
            public string Name;
            public IService Service;
            /// <summary>
            /// Has the same "address:port" form as GetDeviceKey, so entries from either path match
            /// in the shared cache.
            /// </summary>
            public string EndpointKey => $"{Address}:{Service.Port}";
        }
        private readonly IAdapterRankProviderService _adapterRankProviderService;
        private readonly IEventAggregator _eventAggregator;
        private readonly bool _scannerOnlyMode;
        /// <summary>
        /// The cache is static, so every instance and both discovery paths see and change the same
        /// entries; only the key set matters and the value repeats the key.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> mDiscoveredDeviceCache = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// Gives each constructed device a new number; it is shared by all instances and is never
        /// reset.
        /// </summary>
        private static int mCaptureServiceCtr = 0;
        /// <summary>
        /// Fires once on Dispose to end the stream returned by DetectContinuous.
        /// </summary>
        private readonly Subject<Unit> _disposed = new Subject<Unit>();

        /// <summary>
        /// MEF uses this constructor, which always turns scanner-only mode off.
        /// </summary>
        [ImportingConstructor]
        public CyrobexCaptureDiscoveryService(IEventAggregator eventAggregator, IAdapterRankProviderService adapterRankProviderService)
            : this(eventAggregator, adapterRankProviderService, false)
        {
        }

        public CyrobexCaptureDiscoveryService(IEventAggregator eventAggregator, IAdapterRankProviderService adapterRankProviderService, bool scannerOnlyMode = false)
        {
            _eventAggregator = eventAggregator;
            _scannerOnlyMode = scannerOnlyMode;
            _adapterRankProviderService = adapterRankProviderService;
        }

        /// <summary>
        /// Devices from both sources pass through the same filters, so a failed check or failed
        /// initialization drops only that device and not the whole stream.
        /// </summary>
        public IObservable<ICaptureDevice> DetectContinuous()
        {
            return Observable.Merge(SubnetScanDetection(), ZeroconfDetection())
                .Where(PassesServiceUpdateCheck)
                .Select(InitializeDevice)
                .Where(d => d != null)
                .TakeUntil(_disposed);
        }

        public void Dispose()
        {
            // Emitting here completes every stream made by DetectContinuous through TakeUntil.
            _disposed.OnNext(Unit.Default);
            // Clearing the static cache also forgets devices found by other instances.
            mDiscoveredDeviceCache.Clear();
        }

        private IObservable<CyrobexCaptureDevice> ZeroconfDetection()
        {
            // Repeat subscribes to the resolver again each time a browse completes, so Zeroconf
            // browsing keeps running.
            IObservable<IZeroconfHost> hosts = Observable.Repeat(ZeroconfResolver.Resolve(SERVICE_TYPE, default(TimeSpan), 2, ArrayLoader.IntAt(16))).Where(h => h != null);
            // TryAdd returns false for an endpoint already in the cache, which drops repeated hits
            // for a device still being set up.
            IObservable<DiscoveryCandidate> services = hosts.SelectMany(h => from m in h.Services where m.Value.Name.Contains(SERVICE_TYPE) select new DiscoveryCandidate { Address = IPAddress.Parse(h.IPAddress), Name = m.Key, Service = m.Value }).Where(s => mDiscoveredDeviceCache.TryAdd(s.EndpointKey, s.EndpointKey));
            return services.Select(ConnectToService).Where(cd => cd != null);
        }
        private IObservable<CyrobexCaptureDevice> SubnetScanDetection()
        {
            // Each tick scans the subnets and emits a list, which is then flattened into single
            // devices.
            IObservable<List<CyrobexCaptureDevice>> result = Observable.Interval(SubnetScanInterval).Select(DiscoverByScanningEthernetSubnets);
            return result.SelectMany(r => r);
        }
        /// <summary>
        /// A device that reports a pending service update is dropped and taken out of the cache, so
        /// a later scan or browse can find it again.
        /// </summary>
        private bool PassesServiceUpdateCheck(CyrobexCaptureDevice device)
        {
            try
            {
                if (device.CheckForServiceUpdate(_eventAggregator))
                {
                    mDiscoveredDeviceCache.TryRemove(GetDeviceKey(device), out _);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // An exception is treated like a failed check: the device is dropped and its key
                // freed.
                mDiscoveredDeviceCache.TryRemove(GetDeviceKey(device), out _);
                Log.Warn("Failed to check service update for Cyrobex device: " + ex.ExceptionToString());
                return false;
            }
        }
        /// <summary>
        /// Returns null on failure so the caller's null filter removes the device.
        /// </summary>
        private ICaptureDevice InitializeDevice(CyrobexCaptureDevice device)
        {
            try
            {
                // The ready callback frees the cache key, so after setup the same endpoint can be
                // discovered again.
                device.Initialize(readyDevice => mDiscoveredDeviceCache.TryRemove(GetDeviceKey(device), out _));
                device.Start();
                Log.Info("Discovered and initialized Cyrobex capture service at: " + GetDeviceKey(device));
                return device;
            }
            catch (Exception ex)
            {
                mDiscoveredDeviceCache.TryRemove(GetDeviceKey(device), out _);
                Log.Warn("Failed to initialize Cyrobex device at " + GetDeviceKey(device) + ": " + ex.ExceptionToString());
                return null;
            }
        }
        /// <summary>
        /// Ranks the adapter by the advertised service name, then builds the device at the
        /// advertised address and port.
        /// </summary>
        private CyrobexCaptureDevice ConnectToService(DiscoveryCandidate service)
        {
            try
            {
                int adapterrank = _adapterRankProviderService.Rank(service.Service.Name);
                return new CyrobexCaptureDevice(service.Address, service.Service.Port, service.Service.Name, mCaptureServiceCtr++, adapterrank, _scannerOnlyMode);
            }
            catch (Exception ex)
            {
                // The key was added when the candidate was filtered, so it must be freed here or
                // the endpoint would stay blocked.
                mDiscoveredDeviceCache.TryRemove(service.EndpointKey, out _);
                Log.Warn($"Failed to connect to Cyrobex device at {service.EndpointKey}: {ex.ExceptionToString()}");
            }
            return null;

        }
        /// <summary>
        /// Builds a device for an address that answered a ping, using the fixed ServicePort and the
        /// service type as its name.
        /// </summary>
        private CyrobexCaptureDevice ConnectToDevice(IPAddress address)
        {
            try
            {
                int adapterrank = _adapterRankProviderService.Rank(SERVICE_TYPE);
                CyrobexCaptureDevice deviceInfo = new CyrobexCaptureDevice(address, ServicePort, SERVICE_TYPE, mCaptureServiceCtr++, adapterrank, _scannerOnlyMode);
                // The key is added only after a successful build, so the next scan tick skips this
                // address.
                mDiscoveredDeviceCache.TryAdd(GetDeviceKey(deviceInfo), GetDeviceKey(deviceInfo));
                return deviceInfo;
            }
            catch (Exception ex)
            {
                Log.Warn($"Detected reachable device but failed to connect to Cyrobex capture service at {address}: {ex.ExceptionToString()}");
            }
            return null;
        }
        private string GetDeviceKey(CyrobexCaptureDevice deviceInfo)
        {
            return $"{deviceInfo.IPAddress}:{deviceInfo.Port}";
        }
        /// <summary>
        /// Returns one network address per IPv4 unicast address on each Ethernet interface that is
        /// up; on an error it returns whatever it gathered before the error.
        /// </summary>
        private List<IPAddress> GetLocalEthernetSubnets()
        {
            IPAddress localIP;
            IPAddress subnetMask;
            List<IPAddress> subnets = new List<IPAddress>();
            try
            {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface networkInterface in networkInterfaces)
                {
                    if (networkInterface.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }
                    if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Ethernet)
                    {
                        continue;
                    }
                    UnicastIPAddressInformationCollection unicastIPAddressInformationCollection = networkInterface.GetIPProperties().UnicastAddresses;
                    foreach (UnicastIPAddressInformation ipAddress in unicastIPAddressInformationCollection)
                    {
                        // Only IPv4 is kept, because the scan later changes byte 3 of the address,
                        // which needs a 4-byte address.
                        if (ipAddress.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            continue;
                        }
                        localIP = ipAddress.Address;
                        subnetMask = ipAddress.IPv4Mask;
                        IPAddress subnet = GetSubnet(localIP, subnetMask);
                        subnets.Add(subnet);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error getting local Ethernet subnets: " + ex.ExceptionToString());
            }

            return subnets;
        }
        private static IPAddress GetSubnet(IPAddress ipaddress, IPAddress mask)
        {
            byte[] ipAdressBytes = ipaddress.GetAddressBytes();
            byte[] maskBytes = mask.GetAddressBytes();
            byte[] broadcastAddress = new byte[ipAdressBytes.Length];

            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (maskBytes[i]));
            }

            return new IPAddress(broadcastAddress);
        }
        /// <summary>
        /// The tick value is not used; one Ping instance is reused for each subnet in turn.
        /// </summary>
        private List<CyrobexCaptureDevice> DiscoverByScanningEthernetSubnets(long tick)
        {
            using Ping ping = new Ping();
            List<CyrobexCaptureDevice> foundDevices = new List<CyrobexCaptureDevice>();
            List<IPAddress> subnets = GetLocalEthernetSubnets();
            foreach (var subnet in subnets)
            {
                try
                {
                    var ipGw = subnet.GetAddressBytes();
                    ipGw[3] = 1;
                    IPAddress scanAddress = new IPAddress(ipGw);
                    // Skips the ping when this address is already cached, which avoids building
                    // the same device again on each tick.
                    if (mDiscoveredDeviceCache.ContainsKey($"{scanAddress}:{ServicePort}"))
                    {
                        continue;
                    }
                    // A failed ping or an exception affects only this subnet, because the catch
                    // below logs it and the loop moves on.
                    if (ping.Send(scanAddress).Status == IPStatus.Success)
                    {
                        CyrobexCaptureDevice deviceInfo = ConnectToDevice(scanAddress);
                        if (deviceInfo != null)
                        {
                            foundDevices.Add(deviceInfo);
                        }
                    }
                } catch (Exception ex)
                {
                    Log.Warn($"Ping error checking for Cyrobex Capture service on subnet {subnet}: {ex.ExceptionToString()}");
                }
            }

            // An empty list is normal and just emits nothing for this tick.
            return foundDevices;
        }
    }
}
