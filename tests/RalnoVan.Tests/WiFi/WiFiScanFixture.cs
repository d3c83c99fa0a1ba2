using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Text;
using System.Threading;
using ManagedWifi.Wlan;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// Joins the Wi-Fi scan parts as the program's bootstrapper does: a MEF catalog of the
	/// library, the event aggregator and settings accessor composed in, the access point store
	/// composed as the Windows programs' bootstrappers compose it (AccessPointStore.Compose), and a
	/// ManagedWifi adapter plugged in with the BSS entries a test hands it.
	/// </summary>
	internal sealed class WiFiScanFixture : IDisposable
	{
		/// <summary>
		/// The ManagedWifi adapters are machine-wide, so the tests that plug them in run one at a
		/// time.
		/// </summary>
		public const string AdapterCollection = "ManagedWifi adapters";

		public readonly IEventAggregator EventAggregator = new EventAggregator();
		public readonly CompositionContainer Container;
		public readonly AccessPointStore AccessPointStore;
		public readonly ManagedWifi.WlanInterface Adapter = new ManagedWifi.WlanInterface(Guid.NewGuid(), "test adapter");

		public WiFiScanFixture(INetworkDataGroupFilterService filter)
		{
			var catalog = new AggregateCatalog(new TypeCatalog(WiFiTypes()));
			Container = new CompositionContainer(catalog);
			Container.ComposeExportedValue<IEventAggregator>(EventAggregator);
			Container.ComposeExportedValue<IAppSettingsAccessor>(new MemorySettings());
			Container.ComposeExportedValue<INetworkDataGroupFilterService>(filter);
			AccessPointStore = AccessPointStore.Compose(Container);
			ManagedWifi.WlanClient.Attach(Adapter);
		}

		/// <summary>
		/// The library's catalog as the bootstrapper adds it (AssemblyCatalog of the assembly of
		/// IWiFiDataEmitter), less the types Mono cannot load (WPF): its Wi-Fi parts.
		/// </summary>
		private static IEnumerable<Type> WiFiTypes()
		{
			Type[] types;
			try
			{
				types = typeof(IWiFiDataEmitter).Assembly.GetTypes();
			}
			catch (System.Reflection.ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			return types.Where(t => t != null && t.Namespace != null && t.Namespace.StartsWith("RalnoVan.WiFi", StringComparison.Ordinal) && MonoCanLoad(t));
		}

		/// <summary>
		/// A type whose members name a WPF type (083 ColorThemer's System.Windows.Media.Color) loads,
		/// but MEF's look at those members fails under Mono.
		/// </summary>
		private static bool MonoCanLoad(Type type)
		{
			try
			{
				foreach (var member in type.GetMembers(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic |
					System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly))
					member.IsDefined(typeof(ExportAttribute), false);
				return true;
			}
			catch (System.IO.FileNotFoundException)
			{
				return false;
			}
		}

		public void Dispose()
		{
			ManagedWifi.WlanClient.Detach(Adapter);
			Container.Dispose();
		}

		/// <summary>A BSS entry as an adapter reports it: frequency in kHz, rates in 500 kbps units.</summary>
		public static WlanBssEntryN Bss(string bssid, string ssid, int rssi, uint linkQuality, uint frequencyKhz, Dot11PhyType phy, params ushort[] rates)
		{
			var entry = new WlanBssEntryN();
			entry.BaseEntry.dot11Bssid = bssid.Split(':').Select(o => Convert.ToByte(o, 16)).ToArray();
			entry.BaseEntry.dot11Ssid.SSID = new byte[32];
			byte[] name = Encoding.UTF8.GetBytes(ssid);
			Array.Copy(name, entry.BaseEntry.dot11Ssid.SSID, name.Length);
			entry.BaseEntry.dot11Ssid.SSIDLength = (uint)name.Length;
			entry.BaseEntry.rssi = rssi;
			entry.BaseEntry.linkQuality = linkQuality;
			entry.BaseEntry.chCenterFrequency = frequencyKhz;
			entry.BaseEntry.dot11BssPhyType = phy;
			entry.BaseEntry.dot11BssType = Dot11BssType.Infrastructure;
			entry.BaseEntry.wlanRateSet.Rates = rates;
			entry.IEs = new byte[0];
			return entry;
		}

		public static WlanAvailableNetwork Network(string ssid, Dot11AuthAlgorithm auth, Dot11CipherAlgorithm cipher)
		{
			var network = new WlanAvailableNetwork { dot11DefaultAuthAlgorithm = auth, dot11DefaultCipherAlgorithm = cipher };
			byte[] name = Encoding.UTF8.GetBytes(ssid);
			network.dot11Ssid.SSID = new byte[32];
			Array.Copy(name, network.dot11Ssid.SSID, name.Length);
			network.dot11Ssid.SSIDLength = (uint)name.Length;
			return network;
		}

		/// <summary>Waits for the next publication of an event, up to the timeout.</summary>
		public T Next<TEvent, T>(Action trigger, TimeSpan timeout) where TEvent : BaseEvent<T>, new()
		{
			T payload = default(T);
			var arrived = new ManualResetEventSlim();
			Action<T> handler = p => { payload = p; arrived.Set(); };
			SubscriptionToken token = EventAggregator.GetEvent<TEvent>().Subscribe(handler, ThreadOption.PublisherThread, true);
			try
			{
				trigger();
				if (!arrived.Wait(timeout))
				{
					throw new TimeoutException(typeof(TEvent).Name + " not published");
				}
				return payload;
			}
			finally
			{
				EventAggregator.GetEvent<TEvent>().Unsubscribe(token);
			}
		}

		private sealed class MemorySettings : IAppSettingsAccessor
		{
			private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

			public T ReadDefaultSetting<T>(string key)
			{
				object value;
				return _values.TryGetValue(key, out value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				_values[key] = value;
			}
		}
	}

	/// <summary>Stands for the filter panel: hides the groups whose identifier it is given.</summary>
	internal sealed class HidingFilter : INetworkDataGroupFilterService
	{
		private readonly HashSet<string> _hidden;

		public HidingFilter(params string[] hidden)
		{
			_hidden = new HashSet<string>(hidden);
		}

		public IEnumerable<INetworkDataGroup> Filter(IEnumerable<INetworkDataGroup> groups)
		{
			return groups.Where(g => !_hidden.Contains(g.ItsIdentifier));
		}

		public event EventHandler FiltersUpdatedEvent { add { } remove { } }
	}
}
