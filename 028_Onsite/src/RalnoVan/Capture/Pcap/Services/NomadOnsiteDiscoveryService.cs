/*
 * Polls a Nomad appliance on a fixed interval and, while the licence is active and nothing on the
 * Nomad side calls for yielding, connects once over gRPC and publishes each of its Onsite
 * interfaces as a capture device. DetectContinuous drives the polling, and on each tick
 * CheckOnsite runs the licence, yield, ping and connect checks in order. ConnectToNomad builds the
 * client-certificate channel and the device list. The shared fields _nomadDetected and
 * _connectedDevices keep later ticks from emitting again until licence loss, ping failure, an
 * exception, yielding or the CheckforCyrobex callback resets them.
 */
using Google.Protobuf.WellKnownTypes;
using Grpc.Net.Client;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows;
using RalnoVan.Tonic.Common.Interfaces;
using Onsite;
using Onsite.Onsite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Reactive.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using UnilyticsLogger.Interface;

namespace RalnoVan.Capture.Pcap.Services
{
    /// <summary>
    /// Offers the Nomad's radio interfaces as capture devices while the licence is paid and the
    /// appliance answers pings. Releases them when the cyrobex-capture service takes over.
    /// </summary>
    public class NomadOnsiteDiscoveryService : ICaptureDiscoveryService, IDisposable
    {
        private readonly IAdapterRankProviderService _adapterRankProviderService;
        private readonly IAuthService _authService;
        private readonly CyrobexCaptureDiscoveryService _cyrobexCaptureDiscoveryService;
        /// <summary>
        /// Set only after ConnectToNomad returns a non-empty list; while it is true, successful
        /// ticks return null so the same devices are not emitted twice.
        /// </summary>
        private bool _nomadDetected = false;
        /// <summary>
        /// Replaced wholesale on each new connection and emptied by CleanUp or CheckforCyrobex;
        /// CleanUp disconnects whatever it holds.
        /// </summary>
        private List<NomadOnsiteDevice> _connectedDevices = new();

        /// <summary>
        /// Observable.Interval fires its first tick only after this period, so the first check
        /// happens ten seconds after subscription.
        /// </summary>
        private static readonly TimeSpan DetectionSleepInterval = TimeSpan.FromSeconds(10);

        public NomadOnsiteDiscoveryService(IAdapterRankProviderService adapterRankProviderService, IAuthService authService, CyrobexCaptureDiscoveryService cyrobexCaptureDiscovery)
        {
            _adapterRankProviderService = adapterRankProviderService;
            _authService = authService;
            _cyrobexCaptureDiscoveryService = cyrobexCaptureDiscovery;
        }

        public IObservable<ICaptureDevice> DetectContinuous()
        {
            Serilog.Log.Information("[NomadOnsiteDiscoveryService] Starting continuous detection for Nomad at 169.254.16.53");

            // The tick counter is ignored by CheckOnsite, null results are filtered out, and
            // SelectMany turns each returned list into separate device notifications.
            return Observable.Interval(DetectionSleepInterval)
                .Select(CheckOnsite)
                .Where(result => result != null) // Only emit when we actually connect (or passthrough)
                .Select(onsiteDevices => EmitDevices(onsiteDevices)) // Emit once, then go dormant
                .SelectMany(device => device); // Flatten to observable stream
        }

        public void Dispose()
        {
         CleanUp();
        }

        /// <summary>
        /// Waits one HEARTBEAT_TIMEOUT (one second), then forgets the devices and clears the flag
        /// so that the next tick treats the Nomad as new and can connect again; the device argument
        /// is ignored.
        /// </summary>
        private async void CheckforCyrobex(ICaptureDevice _)
        {
            await Task.Delay(HEARTBEAT_TIMEOUT);

            _connectedDevices.Clear();
            _nomadDetected = false;
        }

        private void YieldToCyrobex()
        {
            // Without an established connection there is nothing to release, so repeated yield
            // checks do nothing.
            if (!_nomadDetected)
                return;

            Serilog.Log.Information("[NomadOnsiteDiscoveryService] cyrobex-capture service present on the Nomad - disconnecting Onsite devices and yielding");
            CleanUp();
            // Clearing the flag lets a later tick reconnect once the cyrobex checks stop reporting
            // the service.
            _nomadDetected = false;
        }

        private void CleanUp()
        {
            // Iterates over a copy so the list can be cleared afterwards; a failing Disconnect is
            // logged and does not stop the remaining devices.
            foreach (var device in _connectedDevices.ToList())
            {
                try
                {
                    Serilog.Log.Information($"[NomadOnsiteDiscoveryService] Disconnecting device: {device.LibPcapID}");
                    OnsiteCapturer.Disconnect(device);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"[NomadOnsiteDiscoveryService] Error disconnecting device: {ex.Message}");
                }
            }

            _connectedDevices.Clear();
        }

        /// <summary>
        /// Returns null when any step throws, and the caller treats that the same as an empty list.
        /// </summary>
        private static List<NomadOnsiteDevice> ConnectToNomad(IAdapterRankProviderService adapterRankProviderService)
        {
            try
            {
                var resourceName = "RalnoVan.Capture.Pcap.cyrobex-client-cert.pfx";
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (Stream? stream = assembly.GetManifestResourceStream(resourceName))
                {
                    // The embedded resource is copied into memory because the certificate
                    // constructor here takes a byte array.
                    var certificateStream = new MemoryStream();
                    stream.CopyTo(certificateStream);
                    var cert = new X509Certificate2(certificateStream.ToArray(), "<client-certificate-password>");
                    var httpHandler = new WinHttpHandler();
                    httpHandler.ClientCertificates.Add(cert);

                    // The doubled braces leave a literal "{0}:{1}" in the interpolated string,
                    // which string.Format then fills with the host and port 80.
                    var address = string.Format($"https://{{0}}:{{1}}", "169.254.16.53", 80);
                    var grpcOptions = new GrpcChannelOptions();

                    grpcOptions.HttpHandler = httpHandler;
                    var client = new OnsiteClient(GrpcChannel.ForAddress(address, grpcOptions));
                    // One adapter index, ranked under "Nomad", is looked up per connection and
                    // shared by every device built from it.
                    var adapterIndex = CyrobexCaptureDiscoveryService.GetAdapterIndex(adapterRankProviderService, "Nomad");

                    // Wait for Nomad to be ready before returning devices
                    InfoReply? reply = null;
                    // A reply with exactly one interface is treated as still initializing; for
                    // example, replies of 1, 1 and 3 interfaces give two 500 ms sleeps and then
                    // three devices, while a reply with zero interfaces ends the loop with an
                    // empty list.
                    while (reply == null || reply.Interfaces.Count == 1)
                    {
                        reply = client.Info(new Empty());

                        if (reply.Interfaces.Count == 1)
                        {
                            Serilog.Log.Information("Nomad is initializing, waiting for it to be ready...");
                            Thread.Sleep(500);
                        }
                    }

                    // Channel mode is resolved separately for each interface.
                    return reply.Interfaces.Select(oscInt => new NomadOnsiteDevice(client, oscInt, adapterIndex, CyrobexCaptureDevice.ResolveChannelMode(oscInt))).ToList();
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error($"Failed to connect to detected Nomad: {e.Message}", e);
            }

            return null;
        }

        /// <summary>
        /// Serves both as the ping timeout of 1000 ms and as the delay in CheckforCyrobex.
        /// </summary>
        private static readonly TimeSpan HEARTBEAT_TIMEOUT = TimeSpan.FromSeconds(1.0);

        /// <summary>
        /// Returns a list only on the tick that newly connects; every other path returns null, and
        /// the order is licence, cyrobex API, ping, privileged process, then connect.
        /// </summary>
        private List<NomadOnsiteDevice> CheckOnsite(long _)
        {
            try
            {
                // The licence is checked first, so an unpaid licence releases the devices even
                // when the Nomad is reachable.
                var gotLicense = _authService.IsLicensePaymentActive();

                if(!gotLicense)
                {
                    if(_nomadDetected)
                    {
                        Serilog.Log.Information("[NomadOnsiteDiscoveryService] License is not paid - disconnecting Nomad devices");
                        // Dispose runs CleanUp, which disconnects every held device.
                        Dispose();
                    }

                    _nomadDetected = false;

                    return null;
                }

                // Yielding to the cyrobex-capture service takes precedence over pinging and
                // connecting.
                if (_cyrobexCaptureDiscoveryService.DetectViaAPI("169.254.16.53"))
                {
                    YieldToCyrobex();
                    return null;
                }

                var pinger = new Ping();

                try
                {
                    var pingReply = pinger.Send("169.254.16.53", (int)HEARTBEAT_TIMEOUT.TotalMilliseconds);

                    if(pingReply.Status == IPStatus.Success)
                    {
                        // Checked only once the ping succeeds, and it also leads to yielding.
                        if (CyrobexCaptureDiscoveryService.NomadPrivelegedProcessIsRunning())
                        {
                            YieldToCyrobex();
                            return null;
                        }

                        if(!_nomadDetected)
                        {
                            Serilog.Log.Information($"[NomadOnsiteDiscoveryService] Ping to 169.254.16.53 successful, attempting connection");

                            // Connect to Nomad device and create NomadOnsiteDevice objects
                            var onsiteDevices = ConnectToNomad(_adapterRankProviderService);

                            if (onsiteDevices != null && onsiteDevices.Count > 0)
                            {
                                _nomadDetected = true;
                                _connectedDevices = onsiteDevices;
                                Serilog.Log.Information($"[NomadOnsiteDiscoveryService] Successfully connected to Nomad with {onsiteDevices.Count} interfaces");
                            }
                            else
                            {
                                Serilog.Log.Warning($"[NomadOnsiteDiscoveryService] Ping successful but connection failed");
                            }

                            // After a failed connect the flag stays false, so the next tick pings
                            // and tries again.
                            return _nomadDetected ? onsiteDevices : null;
                        }

                        // Already connected and still reachable, so there is nothing new to emit.
                        return null;
                    }
                    else
                    {
                        if (_nomadDetected)
                        {
                            Serilog.Log.Warning($"[NomadOnsiteDiscoveryService] Lost connection to Nomad (ping status: {pingReply.Status}) - disconnecting devices");
                            Dispose();
                        }

                        _nomadDetected = false;
                    }
                }
                finally
                {
                    // The Ping is disposed on every path, including exceptions thrown by Send.
                    pinger.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the licence, API, ping or process checks end here, and a held
                // connection is released as if the ping had failed.
                if (_nomadDetected)
                {
                    Serilog.Log.Warning($"[NomadOnsiteDiscoveryService] Ping error checking for Nomad: {ex.Message} - disconnecting devices");
                    Dispose();
                }

                _nomadDetected = false;
            }

            return null;
        }

        // Pass the Nomad devices through, then go dormant (emit nothing on subsequent intervals)
        private List<NomadOnsiteDevice> EmitDevices(List<NomadOnsiteDevice> onsiteDevices)
        {
            // Only the first device gets the CheckforCyrobex callback. CheckOnsite returns only
            // non-empty lists, so First() has an element.
            onsiteDevices.First().StopWatchingCyrobex(CheckforCyrobex);
            // The same list is returned so that SelectMany in DetectContinuous can emit each
            // device separately.
            return onsiteDevices;
        }
    }
}
