/*
 * Finds zeroconf services on the local network and attaches what it learns to devices that the
 * network collections already know about. Starting discovery does two things: it starts a
 * background thread that runs a browse-and-resolve query about every 30 seconds, and it subscribes
 * to live service announcements. Both paths pass each host to ProcessZeroconfHost. That method
 * ignores hosts that match no known device. For a matched device it records each new service's
 * properties, then uses a table of known service types to set the device's category, broadcast
 * name and model. Stopping or disposing removes the subscription first and then ends the thread.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Zeroconf;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Networking.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Interfaces;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using System.Threading;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Exported twice so the container can supply the instance either as this concrete type or as
    /// INetworkDiscoveryService.
    /// </summary>
    [Export]
    [Export(typeof(INetworkDiscoveryService))]
    public class ZeroConfService : INetworkDiscoveryService, IDisposable
    {
        #region Import'd Unilytics Logger
        /// <summary>
        /// Lazy, so the logger is only resolved when AddServiceDetailsToDevice first reads Value.
        /// </summary>
        [Import]
        private Lazy<IUnilyticsLogger> _unilyticsLogger;
        #endregion //Import'd Unilytics Logger

        #region Private members
        private readonly IEventAggregator _eventAggregator;
        private readonly INetworkCollections _networkCollections;
        /// <summary>
        /// The live announcement subscription; it is set by BeginMonitoring and set back to null by
        /// StopMonitoring.
        /// </summary>
        private IDisposable _subscription = null;
        private IObservable<ServiceAnnouncement> _observable;
        /// <summary>
        /// Maps a full service type name to its descriptor, which gives the category and the TXT
        /// keys for broadcast name and model; lookups are by exact string.
        /// </summary>
        private Dictionary<string, DeviceServiceDescriptor> _deviceTypes;
        #endregion

        #region Service Constants
        /// <summary>
        /// Full DNS-SD service type names, used both as keys into _deviceTypes and as filters in
        /// GetAllServices; P_RAOP, P_SLEEP_PROXY and S_USCANS are the types GetAllServices drops.
        /// </summary>
        private const string P_TOUCH_ABLE = "_touch-able._tcp.local.";
        private const string P_SLEEP_PROXY = "_sleep-proxy._udp.local.";
        private const string P_AIRPORT = "_airport._tcp.local.";
        private const string P_APPLE_MOBDEV2 = "_apple-mobdev2._tcp.local.";
        private const string P_RAOP = "_raop._tcp.local.";
        private const string S_USCANS = "_uscans._tcp.local.";
        private const string S_PRINTER = "_printer._tcp.local.";
        private const string S_ECOBEE = "_ecobee.tcp.local.";
        private const string S_HAP = "_hap._tcp.local.";
        private const string S_ARDUINO = "_arduino._tcp.local.";
        private const string S_ARLO = "_arlo-video._tcp.local.";
        private const string S_GASETUP = "_gasetup._udp.local.";
        private const string S_MEDIA_REMOTE = "_mediaremotetv._tcp.local.";
        private const string S_APPLETV = "_appletv-v2._tcp.local.";
        private const string S_ANDROID_TV_REMOTE = "_androidtvremote._tcp.local.";
        private const string S_AMZN_WPLAY = "_amzn-wplay._tcp.local.";
        private const string S_GOOGLE_CAST = "_google-cast._tcp.local.";
        private const string S_AXIS_VIDEO = "_axis-video._tcp.local.";
        private const string S_DAAP = "_daap._tcp.local.";
        private const string S_DCAMERA = "_dcamera._tcp.local.";
        private const string S_KWSERVER = "_kwserver._tcp.local.";
        private const string S_PRIVET = "_privet._tcp.local.";
        private const string S_SSH = "_ssh._tcp.local.";
        private const string S_SFTP_SSH = "_sftp-ssh._tcp.local.";
        private const string S_NET_ASSISTANT = "_net-assistant._udp.local.";
        private const string S_COMPANION_LINK = "_companion-link._tcp.local.";
        private const string S_ATC = "_atc._tcp.local.";
        private const string S_CROS_P2P = "_cros_p2p._tcp.local.";
        private const string S_QDISCOVER = "_qdiscover._tcp.local.";
        private const string S_ADISK = "_adisk._tcp.local.";
        private const string S_CSCO_SB = "_csco-sb._tcp.local.";
        /// <summary>
        /// TXT key in an S_ADISK record whose value is split into key=value pairs to find a model.
        /// </summary>
        private const string DK2 = "dk2";

        /// <summary>
        /// The polling thread; a live thread means monitoring is running, and BeginMonitoring and
        /// StopMonitoring both rely on that.
        /// </summary>
        internal System.Threading.Thread MonitorThread;
        #endregion

        [ImportingConstructor]
        public ZeroConfService(IEventAggregator eventAggregator, INetworkCollections networkCollections)
        {
            _eventAggregator = eventAggregator;

            InitDeviceTypes();

            _networkCollections = networkCollections;
        }

        private void InitDeviceTypes()
        {
            // Descriptor arguments are (service name, category, broadcast-name key, model key),
            // and a null key means no value is read for that field. For example, an S_GOOGLE_CAST
            // service whose first TXT record has "fn" sets BroadcastName from it. P_TOUCH_ABLE
            // uses Unknown, which AddServicesToDevice treats as "leave the category as is".
            _deviceTypes = new Dictionary<string, DeviceServiceDescriptor>
            {
                { P_TOUCH_ABLE, new DeviceServiceDescriptor(P_TOUCH_ABLE, DeviceCategories.Unknown, "CtlN", "DvTy") },
                { S_HAP, new DeviceServiceDescriptor(S_HAP, DeviceCategories.SmartHome, null, "md") },
                { S_ECOBEE, new DeviceServiceDescriptor(S_ECOBEE, DeviceCategories.SmartHome, "home_name", null) },
                { S_ARDUINO, new DeviceServiceDescriptor(S_ARDUINO, DeviceCategories.SmartHome, "board", null) },
                { S_ARLO, new DeviceServiceDescriptor(S_ARLO, DeviceCategories.SmartHome, null, null) },
                { P_APPLE_MOBDEV2, new DeviceServiceDescriptor(P_APPLE_MOBDEV2, DeviceCategories.Mobile, null, null) },
                { S_AMZN_WPLAY, new DeviceServiceDescriptor(S_AMZN_WPLAY, DeviceCategories.Entertainment, "n", null) },
                { S_GOOGLE_CAST, new DeviceServiceDescriptor(S_GOOGLE_CAST, DeviceCategories.Entertainment, "fn", null) },
                { S_GASETUP, new DeviceServiceDescriptor(S_GASETUP, DeviceCategories.Entertainment, "3n", "3m") },
                { S_MEDIA_REMOTE, new DeviceServiceDescriptor(S_MEDIA_REMOTE, DeviceCategories.Entertainment, "Name", "ModelName") },
                { S_APPLETV, new DeviceServiceDescriptor(S_APPLETV, DeviceCategories.Entertainment, "Name", null) },
                { S_ANDROID_TV_REMOTE, new DeviceServiceDescriptor(S_ANDROID_TV_REMOTE, DeviceCategories.Entertainment, null, null) },
                { S_AXIS_VIDEO, new DeviceServiceDescriptor(S_AXIS_VIDEO, DeviceCategories.Entertainment, null, null) },
                { S_DCAMERA, new DeviceServiceDescriptor(S_DCAMERA, DeviceCategories.Entertainment, null, null) },
                { S_NET_ASSISTANT, new DeviceServiceDescriptor(S_NET_ASSISTANT, DeviceCategories.Personal, null, null) },
                { S_COMPANION_LINK, new DeviceServiceDescriptor(S_COMPANION_LINK, DeviceCategories.Personal, null, null) },
                { S_SSH, new DeviceServiceDescriptor(S_SSH, DeviceCategories.Personal, null, null) },
                { S_SFTP_SSH, new DeviceServiceDescriptor(S_SFTP_SSH, DeviceCategories.Personal, null, null) },
                { S_KWSERVER, new DeviceServiceDescriptor(S_KWSERVER, DeviceCategories.Personal, null, null) },
                { S_ATC, new DeviceServiceDescriptor(S_ATC, DeviceCategories.Personal, null, null) },
                { S_CROS_P2P, new DeviceServiceDescriptor(S_CROS_P2P, DeviceCategories.Personal, null, null) },
                { S_DAAP, new DeviceServiceDescriptor(S_DAAP, DeviceCategories.Personal, "Machine Name", null) },
                { S_PRIVET, new DeviceServiceDescriptor(S_PRIVET, DeviceCategories.Office, "note", "ty") },
                { S_PRINTER, new DeviceServiceDescriptor(S_PRINTER, DeviceCategories.Office, "note", "ty") },
                { S_QDISCOVER, new DeviceServiceDescriptor(S_QDISCOVER, DeviceCategories.Server, null, "model") },
                { S_ADISK, new DeviceServiceDescriptor(S_ADISK, DeviceCategories.Server, null, null) },
                { S_CSCO_SB, new DeviceServiceDescriptor(S_CSCO_SB, DeviceCategories.Networking, "deviceDescr", "model") }
            };
        }

        private void BeginMonitoring()
        {

            // Guards against a second start; the running thread and subscription are kept and
            // nothing new is created.
            if (MonitorThread != null && MonitorThread.IsAlive)
            {
                Logs.Logs.Error("Starting the ZeroConf Service when it is already running");
                return;
            }
            MonitorThread = new System.Threading.Thread(ExecuteQuery);
            MonitorThread.Start();
            // Announcements are handled in parallel with the polling thread, so
            // ProcessZeroconfHost can be entered from either source.
            _observable = ZeroconfResolver.ListenForAnnouncementsAsync();
            _subscription = _observable.Subscribe(host => CreateZeroconfHost(host));
        }

        private void StopMonitoring()
        {
            // Disposed before the thread check, so announcements stop even when the thread has
            // already ended.
            _subscription?.Dispose();
            _subscription = null;
            if (MonitorThread == null || !MonitorThread.IsAlive)
            {
                Logs.Logs.Error("Stopping the monitor thread when it is not scanning.");
                return;
            }

            // Interrupt makes the thread's Sleep throw ThreadInterruptedException, which ends its
            // loop; if the thread does not finish within 500 ms it is aborted.
            MonitorThread.Interrupt();
            if (!MonitorThread.Join(500))
            {
                MonitorThread.Abort();
            }

            MonitorThread = null;
        }

        /// <summary>
        /// MonitorThread function
        /// </summary>
        private void ExecuteQuery()
        {
            // The loop ends only through an exception caught around Sleep. An interrupt that
            // arrives while the thread is not sleeping is held until the next Sleep, which then
            // throws at once.
            while (true)
            {
                // The returned task is not awaited. The query runs asynchronously while this
                // thread goes straight to sleep, so a new query starts 30 seconds after the
                // previous one started, whether or not that one has finished.
                QueryQueryableDevices();
                try
                {
                    System.Threading.Thread.Sleep(30000);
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
        private async Task QueryQueryableDevices()
        {
            try
            {
                // Only the lookup's keys, the advertised service type names, are used below.
                ILookup<string,string> domains = await ZeroconfResolver.BrowseDomainsAsync().ConfigureAwait(false);
                Logs.Logs.Debug($"ZeroConf Service searching for {string.Join(":", domains.Select(x => x.Key))}");
                List<string> allServices = GetAllServices(domains.Select( x => x.Key));
                if (allServices.Count > 0)
                {
                    // Each resolve round scans for 2 seconds, with 3 retries 1000 ms apart; every
                    // resolved host is passed to the callback as it arrives.
                    await ZeroconfResolver.ResolveAsync(allServices, TimeSpan.FromSeconds(2), 3, 1000, (host => CreateZeroconfHost(host)), CancellationToken.None).ConfigureAwait(false);
                }
            }
            catch(NullReferenceException e)
            {
                // Only NullReferenceException is handled here; any other exception ends up in the
                // returned task, which ExecuteQuery does not wait on.
                Logs.Logs.Error("Null Reference Exception while Resolving ZeroConf Services");
            }
        }
        /// <summary>
        /// For each group, which maps a service type to its host ids, calls the per-host overload,
        /// so every matched device gets an entry for that service type.
        /// </summary>
        private void BuildDomainInformation(IEnumerable<IGrouping<string, string>> domains)
        {
            foreach (var parameter in domains.ToList())
            {
                string domain = parameter.Key;
                var hosts = parameter.ToList();
                foreach(var hostId in hosts)
                {
                    BuildDomainInformation(hostId, domain);
                }
            }
        }
        /// <summary>
        /// Keeps input order and removes the three excluded types. For example,
        /// ["_ssh._tcp.local.", "_raop._tcp.local."] gives ["_ssh._tcp.local."]. Empty input gives
        /// an empty list, and the caller then skips resolving.
        /// </summary>
        private List<string> GetAllServices(IEnumerable<string> services)
        {
            List<string> sendableServices = new List<string>();
            foreach (var service in services)
            {
                if (service != P_RAOP && service != P_SLEEP_PROXY && service != S_USCANS)
                {
                    sendableServices.Add(service);
                }
            }
            return sendableServices;
        }

        /// <summary>
        /// Overload matching the resolve callback, which delivers IZeroconfHost directly.
        /// </summary>
        private void CreateZeroconfHost(IZeroconfHost host)
        {
            ProcessZeroconfHost(host);
        }

        /// <summary>
        /// Overload for the announcement stream, which wraps the host in a ServiceAnnouncement.
        /// </summary>
        private void CreateZeroconfHost(ServiceAnnouncement announcement)
        {
            ProcessZeroconfHost(announcement.Host);
        }

        private void ProcessZeroconfHost(IZeroconfHost host)
        {
            var hostID = host.Id;
            // Discovery only enriches devices found some other way: a host whose Id is null or
            // unknown to the network collections is dropped.
            if (hostID == null || !_networkCollections.DeviceExistsInNetwork(host.Id))
            {
                return;
            }
            IClientDetails device = _networkCollections.GetMatchedDevice(host.Id);

            if (device == null)
            {
                return;
            }

            var services = host.Services;

            // Order matters: the raw service details are stored first, then category, name and
            // model are derived, and finally the host Id is registered against the device's MAC
            // address.
            AddServiceDetailsToDevice(device, services);
            AddServicesToDevice(device, host);
            _networkCollections.RegisterNetworkAddress(host.Id, device.MacAddress);
        }

        /// <summary>
        /// Stores each service's properties on the device under the service name, once per name,
        /// and reports first sightings to analytics.
        /// </summary>
        private void AddServiceDetailsToDevice(IClientDetails device, IReadOnlyDictionary<string, IService> services)
        {
            Dictionary<string, Dictionary<string, string>> knownServices = device.DiscoveryDetails.ZeroConfServices;
            foreach (var service in services)
            {
                // A service name already stored is skipped entirely, so later changes to its
                // properties are not recorded and it is not reported again.
                if (knownServices.ContainsKey(service.Key))
                {
                    continue;
                }

                var properties = new Dictionary<string, string>();
                // Properties is a list of dictionaries that are merged here, and the first value
                // seen for a key wins. For example, [{a:1},{a:2,b:3}] gives {a:1,b:3}.
                foreach (var propertySet in service.Value.Properties)
                {
                    foreach (var property in propertySet)
                    {
                        if (!properties.ContainsKey(property.Key))
                        {
                            properties[property.Key] = property.Value;
                        }
                    }
                }

                // Exceptions from Add are swallowed so that the analytics step below still runs
                // for this service.
                try
                {
                    knownServices.Add(service.Key, properties);
                }
                catch (ArgumentException)
                {
                }
                catch (NullReferenceException)
                {
                }

                // Names containing "._sub." are not reported. Each event carries one property, the
                // service name mapped to the service's ToString text.
                if (!service.Key.Contains("._sub."))
                {
                    // Without this check, reading Value on an import that was never set would
                    // throw.
                    if (_unilyticsLogger != null)
                    {
                        IUnilyticsLogger logger = _unilyticsLogger.Value;
                        var eventProperties = new Dictionary<string, string>();
                        eventProperties[service.Key] = service.Value.ToString();
                        logger.LogEvent("zeroconf_service", eventProperties, null);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the service type with a null property set, and only if the device has no entry yet,
        /// so readers of ZeroConfServices must expect null values.
        /// </summary>
        private void BuildDomainInformation(string hostId, string domain)
        {
            IClientDetails device = _networkCollections.GetMatchedDevice(hostId);
            if (device == null)
            {
                return;
            }
            if (!device.DiscoveryDetails.ZeroConfServices.ContainsKey(domain))
            {
                device.DiscoveryDetails.ZeroConfServices.Add(domain, null);
            }
        }

        /// <summary>
        /// Sets the device's category, broadcast name and model from known service types, then
        /// applies the adisk, display-name and AppleTV rules in that order. Each later step may
        /// overwrite an earlier one.
        /// </summary>
        private void AddServicesToDevice(IClientDetails device, IZeroconfHost host)
        {
            IService AdiskService;

            var services = host.Services;
            foreach (var service in services)
            {
                // When several known services are present, each can overwrite category, name and
                // model, so the one iterated last wins.
                if (_deviceTypes.ContainsKey(service.Value.ServiceName))
                {
                    DeviceServiceDescriptor deviceInfo = _deviceTypes[service.Value.ServiceName];
                    if (deviceInfo.ItsCategory != DeviceCategories.Unknown)
                    {
                        device.Category = deviceInfo.ItsCategory;
                    }
                    // The category has already been set at this point, so it applies even to
                    // services with no TXT properties.
                    if (service.Value.Properties.Count == 0)
                    {
                        continue;
                    }
                    // Only the first property dictionary is read here, unlike
                    // AddServiceDetailsToDevice, which merges them all.
                    var propertyDict = service.Value.Properties[0];
                    if (!String.IsNullOrEmpty(deviceInfo.ItsBroadcastNameField))
                    {
                        if (propertyDict.ContainsKey(deviceInfo.ItsBroadcastNameField))
                        {
                            device.BroadcastName = propertyDict[deviceInfo.ItsBroadcastNameField];
                        }
                    }
                    // Skips only this service's model lookup and moves on to the next service.
                    if (String.IsNullOrEmpty(deviceInfo.ItsModelField))
                    {
                        continue;
                    }
                    if (propertyDict.ContainsKey(deviceInfo.ItsModelField))
                    {
                        device.Model = propertyDict[deviceInfo.ItsModelField];
                    }
                }
            }
            // An S_ADISK service always makes the category Server. It can set a model only if none
            // was found earlier. For example, a dk2 value "adVF=1,adVN=Box" splits into pairs and
            // yields Model "Box". If there is no adVN pair, Model is set to null.
            if (services.ContainsKey(S_ADISK))
            {
                AdiskService = host.Services.GetValueOrDefault<string, IService>(S_ADISK);
                device.Category = DeviceCategories.Server;
                if (AdiskService != null && AdiskService.Properties.Count > 0)
                {
                    string Model = AdiskService.Properties[0].GetValueOrDefault(DK2);
                    if (!String.IsNullOrEmpty(Model))
                    {
                        if (String.IsNullOrEmpty(device.Model))
                        {
                            string[] modelSubStrings = Model.Split(',');
                            IEnumerable<string[]> subStrings = modelSubStrings.Select(s => s.Split('='));
                            var modelInfo = new Dictionary<string, string>();
                            foreach (string[] sub in subStrings)
                            {
                                // Pieces without '=' are skipped. For a piece with several '=',
                                // only the first two parts count, so "a=b=c" stores a→b, and the
                                // first occurrence of a key is kept.
                                if (sub.Length > 1 && !modelInfo.ContainsKey(sub[0]))
                                {
                                    modelInfo[sub[0]] = sub[1];
                                }
                            }
                            device.Model = modelInfo.GetValueOrDefault("adVN");
                        }
                    }
                }
            }
            // Falls back to the host's display name only when no TXT field supplied a name, and
            // rejects names that start with "_" or contain "::".
            if (String.IsNullOrEmpty(device.BroadcastName))
            {
                if (!String.IsNullOrEmpty(host.DisplayName))
                {
                    if (!host.DisplayName.StartsWith("_"))
                    {
                        if (!host.DisplayName.Contains("::"))
                        {
                            device.BroadcastName = host.DisplayName;
                        }
                    }

                }
            }
            if (!String.IsNullOrEmpty(device.Model))
            {
                // The match is case-sensitive. It runs last, so a model containing "AppleTV"
                // overrides any earlier category, including Server from S_ADISK.
                if (device.Model.Contains("AppleTV"))
                {
                    device.Category = DeviceCategories.Entertainment;
                }
            }
        }

        #region INetworkDiscovery
        /// <summary>
        /// Called to start discovering local network services.
        /// </summary>
        public void StartDiscoveringLocalNetworkDevices()
        {
            // Calling this again while monitoring is running only logs an error.
            BeginMonitoring();
        }
        /// <summary>
        /// Called to stop discovering local network services.
        /// </summary>
        public void StopDiscoveringLocalNetworkDevices()
        {
            // Safe to call before starting, but then an error is logged.
            StopMonitoring();
        }
        #endregion INetworkDiscovery

        #region IDisposable

        /// <summary>
        /// Because the NetworkDiscoveryService implements IDisposable in order to conform
        /// to the INetworkDiscoveryService interface, we need to have a comformant IDisposable.
        /// </summary>
        public void Dispose()
        {
            // Same teardown as stopping; disposing a service that never started only logs an
            // error.
            StopMonitoring();
        }

        #endregion
    }
}
