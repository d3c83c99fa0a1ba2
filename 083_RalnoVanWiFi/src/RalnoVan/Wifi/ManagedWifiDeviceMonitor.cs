/*
 * Turns the Windows WLAN client into the monitor's view of adapters. The constructor creates the
 * client, and only if that works does it subscribe to adapter arrival and removal, which both
 * become a single DeviceChangedEvent. FetchInterfaces wraps the client's current adapters into
 * interface targets. If the client cannot be created, IsInitialized stays false, the user is
 * notified, and FetchInterfaces always returns an empty array.
 */
using System;
using System.ComponentModel;
using ManagedWifi;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Wifi;
using AbstractWifiInterfaceTarget = RalnoVan.Model.Wifi.WifiInterfaceTarget;
using ManagedWifiInterfaceTarget = App.Wifi.NativeWifiInterfaceTarget;

namespace RalnoVan.Wifi
{
	public sealed class ManagedWifiDeviceMonitor : AbstractWifiDeviceMonitor, IDisposable
	{
		private bool _itsPrompted;
		private bool _itsInitialized;
		private WlanClient _itsWlanClient;

		public ManagedWifiDeviceMonitor()
		{
			// Initialize has to run first because it sets both ItsWlanClient and IsInitialized; if
			// it fails, the client stays null and subscribing is skipped.
			Initialize();

			if (IsInitialized)
			{
				ItsWlanClient.InterfaceArrivedEvent.ItsEvent += OnInterfaceArrived;
				ItsWlanClient.InterfaceRemovedEvent.ItsEvent += OnInterfaceRemoved;
			}
		}

		public bool IsInitialized
		{
			get { return _itsInitialized; }
			set { _itsInitialized = value; }
		}

		public WlanClient ItsWlanClient
		{
			get { return _itsWlanClient; }
			set { _itsWlanClient = value; }
		}

		public override void Dispose()
		{
			// Unsubscribes only when the constructor subscribed; the client itself is left alone.
			if (IsInitialized)
			{
				ItsWlanClient.InterfaceArrivedEvent.ItsEvent -= OnInterfaceArrived;
				ItsWlanClient.InterfaceRemovedEvent.ItsEvent -= OnInterfaceRemoved;
			}
		}

		public override AbstractWifiInterfaceTarget[] FetchInterfaces()
		{
			if (IsInitialized)
			{
				try
				{
					WlanInterface[] wlanInterfaces = ItsWlanClient.Interfaces;
					ManagedWifiInterfaceTarget[] interfaces = new ManagedWifiInterfaceTarget[wlanInterfaces.Length];

					// Each target wraps the adapter at the same index, so the order matches
					// ItsWlanClient.Interfaces.
					for (int i = 0; i < wlanInterfaces.Length; i++)
						interfaces[i] = new ManagedWifiInterfaceTarget(wlanInterfaces[i]);

					return interfaces;
				}
				catch (Win32Exception e)
				{
					ItsLogger.Warn(e.ToString());
					// An empty array rather than null lets callers loop over the result without
					// checking it.
					return new ManagedWifiInterfaceTarget[0];
				}
			}

			return new ManagedWifiInterfaceTarget[0];
		}

		private void Initialize()
		{
			try
			{
				ItsWlanClient = new WlanClient();
				IsInitialized = true;
			}
			catch (Win32Exception e)
			{
				IsInitialized = false;
				ItsLogger.Warn(e.ToString());
				NotifyUserEvent.Raise(this,
				                      new ErrorMessageEventArgs(
				                      	string.Format(Resources.UserNetworkPermissionError, e.Message),
				                      	Resources.NetworkPermissionError));
			}
			catch (DllNotFoundException e)
			{
				IsInitialized = false;
				ItsLogger.Warn(e.ToString());

				// This flag limits the missing-DLL message to one raise per instance.
				if (!_itsPrompted)
				{
					_itsPrompted = true;
					NotifyUserEvent.Raise(this, new ErrorMessageEventArgs(Resources.WifiDllMissingError, Resources.NetworkPermissionError));
				}
			}
		}

		private void OnInterfaceArrived(object sender, InterfaceNotificationEventsArgs e)
		{
			// Arrival and removal raise the same event with empty arguments, so listeners must
			// call FetchInterfaces again to learn what changed.
			DeviceChangedEvent.Raise(this, EventArgs.Empty);
		}

		private void OnInterfaceRemoved(object sender, InterfaceNotificationEventsArgs e)
		{
			DeviceChangedEvent.Raise(this, EventArgs.Empty);
		}
	}
}
