using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.ExceptionHandling;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Networking.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using Zeroconf;
using MacAddress = RalnoVan.WiFi.Models.MacAddress;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// 049's windows and handlers (WPF windows cannot open here: the logic under them runs).
	/// </summary>
	public class InssiderWindowsTests
	{
		/// <summary>
		/// The exception handler: once the user agrees in the exception window, the exception is reported (an
		/// exception too big to send goes as an ArgumentException holding its trace, type and message, cut to 120000
		/// characters), and the program is asked to shut down.
		/// </summary>
		[Fact]
		public void AnAgreedReportIsSentCutToSizeAndTheProgramShutsDown()
		{
			var events = new EventAggregator();
			bool shutdown = false;
			events.GetEvent<ApplicationShutdownRequestEvent>().Subscribe(args => shutdown = true, ThreadOption.PublisherThread, true);
			var logger = new SentReports();
			var handler = new AgreeingHandler(events) { Logger = logger };
			Exception thrown;
			try
			{
				throw new InvalidOperationException(new string('x', 120001));
			}
			catch (Exception ex)
			{
				thrown = ex;
			}

			handler.HandleException(thrown);

			Exception sent = Assert.Single(logger.Sent);
			Assert.IsType<ArgumentException>(sent);
			Assert.StartsWith("STACKTRACE_START", sent.Message);
			Assert.Contains(typeof(InvalidOperationException).ToString(), sent.Message);
			Assert.Equal(120000, sent.Message.Length);
			Assert.True(shutdown);
		}

		/// <summary>
		/// The Zeroconf discovery, composed as the client list's many-import finds it: a client of the local network that
		/// announces a cast service is taken for an entertainment device, with the name and services it announces.
		/// </summary>
		[Fact]
		public void AnAnnouncedCastServiceNamesAndSortsTheNetworksClient()
		{
			var network = new LocalNetwork();
			var usage = new UsageEvents();
			var client = new ClientDetails(new MacAddress("aa:bb:cc:00:00:01"), "Acme");
			network.ItsNetworkClientCollection["10.0.0.7"] = client;
			using (var container = new CompositionContainer(new TypeCatalog(typeof(ZeroConfService))))
			{
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				container.ComposeExportedValue<INetworkCollections>(network);
				container.ComposeExportedValue<IUnilyticsLogger>(usage);
				INetworkDiscoveryService discovery = Assert.Single(container.GetExportedValues<INetworkDiscoveryService>());
				discovery.StartDiscoveringLocalNetworkDevices();
				try
				{
					var cast = new Service { Name = "Living Room", ServiceName = "_google-cast._tcp.local." };
					cast.Properties = new List<IReadOnlyDictionary<string, string>> { new Dictionary<string, string> { { "fn", "Living Room TV" } } };
					ZeroconfResolver.Announce(new ZeroconfHost { Id = "10.0.0.7", DisplayName = "Chromecast", Services = new Dictionary<string, IService> { { cast.ServiceName, cast } } });
				}
				finally
				{
					discovery.StopDiscoveringLocalNetworkDevices();
					ZeroconfResolver.ForgetAll();
				}
			}

			Assert.Equal(DeviceCategories.Entertainment, client.ItsDeviceCategory);
			Assert.Equal(new[] { "_google-cast._tcp.local." }, client.DiscoveryDetails.ZeroConfServices.Keys);
			Assert.Equal("Living Room TV", client.BroadcastName);
			Assert.Equal(new[] { "10.0.0.7" }, network.Registered);
			Assert.Equal(new[] { "zeroconf_service" }, usage.Events);
		}

		private sealed class UsageEvents : IUnilyticsLogger
		{
			public readonly List<string> Events = new List<string>();
			public System.Threading.Tasks.Task LogAsync(string eventType, Dictionary<string, string> eventProperties = null, Dictionary<string, string> userProperties = null) { Events.Add(eventType); return System.Threading.Tasks.Task.FromResult(0); }
			public void Use(IUnilyticsLoggerClient client, Dictionary<string, string> extraSessionData = null) { }
			public System.Threading.Tasks.Task<bool> LogAppStoppedAsync(bool withError, IEnumerable<IAppDataCollector> collectors = null) { return System.Threading.Tasks.Task.FromResult(false); }
		}

		/// <summary>The local network's clients, keyed by their address (no network is asked).</summary>
		private sealed class LocalNetwork : INetworkCollections
		{
			public readonly List<string> Registered = new List<string>();

			public ConcurrentDictionary<string, IClientDetails> ItsNetworkClientCollection { get; } = new ConcurrentDictionary<string, IClientDetails>();

			public string ItsGatewayIPAddress => "10.0.0.1";

			public bool IsInDefaultSubnet(string ipAddress) => ipAddress.StartsWith("10.0.0.");

			public IClientDetails GetNetworkClient(string ipAddress, IMacAddress macAddress = null)
			{
				Registered.Add(ipAddress);
				return ItsNetworkClientCollection.TryGetValue(ipAddress, out IClientDetails client) ? client : null;
			}
		}

		/// <summary>The user agrees in the exception window (a WPF window, which cannot open here).</summary>
		private sealed class AgreeingHandler : WinssiderExceptionHandler
		{
			public AgreeingHandler(EventAggregator ea) : base(ea)
			{
			}

			protected override bool CanSendException() => true;
		}

		private sealed class SentReports : RemoteExceptionLogger
		{
			public readonly List<Exception> Sent = new List<Exception>();

			public SentReports() : base((string)null)
			{
			}

			protected override void SendExceptionOnly(Exception e) => Sent.Add(e);

			protected override void SendExceptionAndTags(Exception e, IList<string> tags) => Sent.Add(e);
		}
	}
}
