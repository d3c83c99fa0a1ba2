using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using ManagedWifi;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Wifi;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Wifi
{
	/// <summary>
	/// WifiData represents the tradition 802.11 response to a SSID scan.
	/// </summary>
	public sealed partial class WifiData : ITimedData, IWifiData, ICloneable
	{
		private double _itsMaxRate;

		private string _validSupportedRates;

		/// <summary>
		/// String fields start empty and their setters map null to "", so these getters never
		/// return null.
		/// </summary>
		private string _itsMode = string.Empty;
		private string _itsNetworkType = string.Empty;
		private string _itsPrivacyString = string.Empty;
		private List<double> _itsRateList = new List<double>();
		private string _itsSsid = string.Empty;
		private bool _isTypeN;
		private uint _itsChannel;
		private Logger _itsLogger;
		private MacAddress _itsMacAddress;
		private int _itsRssi;
		private uint _itsSignalQuality;
		private DateTime _itsTimestamp;
		private IeParser.TypeNSettings _itsTypeNSettings;

		/// <summary>
		/// The converter from a string to a double.
		/// </summary>
		private static Converter<string, double> _itsConverter;

		/// <summary>
		/// This function instantiates the wifi data with default properties.
		/// </summary>
		public WifiData()
		{
			// The timestamp is the local creation time.
			ItsLogger = new Logger(this);
			ItsTimestamp = DateTime.Now;
		}

		/// <summary>
		/// This function instantiates a WifiData object to its parameters.
		/// </summary>
		/// <param name="timestamp">Timestamp of the wifi data.</param>
		/// <param name="macAddress">BSSID of the wifi data.</param>
		/// <param name="privacy">Encryption type.</param>
		/// <param name="ssid">SSID of the wifi data.</param>
		/// <param name="channel">Wifi channel.</param>
		/// <param name="rssi">The RSSI of the network.</param>
		/// <param name="signalQuality">The signal strength of the network (0-100).</param>
		/// <param name="supportedRates">The string of supported rates separated by "/".</param>
		/// <param name="mode">The networks mode (eg. 802.11an).</param>
		public WifiData(DateTime timestamp, byte[] macAddress, string privacy, string ssid, uint channel, int rssi,
		                uint signalQuality, string supportedRates, string mode)
		{
			ItsLogger = new Logger(this);
			ItsTimestamp = timestamp;
			ItsMacAddress = new MacAddress(macAddress);
			ItsPrivacyString = privacy;
			ItsSsid = ssid;
			ItsChannel = channel;
			ItsRssi = rssi;
			ItsSignalQuality = signalQuality;
			
			try
			{
				List<string> stringList = new List<string>(supportedRates.Split('/').ToList());
				// The converter is created once and cached in a static field shared by all
				// instances.
				Converter<string, double> converter = _itsConverter ?? (_itsConverter = delegate(string f) { return Convert.ToDouble(f); });

				ItsRateList = stringList.ConvertAll(converter);
			}
			catch (FormatException e)
			{
				ItsLogger.Warn(e.Message);
			}

			ItsNetworkType = mode;
		}

		public WifiData(byte[] macAddress) : this()
		{
			ItsMacAddress = new MacAddress(macAddress);
		}

		public bool IsTypeN
		{
			get { return _isTypeN; }
			set { _isTypeN = value; }
		}

		public uint ItsChannel
		{
			get { return _itsChannel; }
			set { _itsChannel = value; }
		}

		private Logger ItsLogger
		{
			get { return _itsLogger; }
			set { _itsLogger = value; }
		}

		[DisplayName("MAC Address")]
		public MacAddress ItsMacAddress
		{
			get { return _itsMacAddress; }
			set { _itsMacAddress = value; }
		}

		[DisplayName("Max Rate")]
		public double ItsMaxRate
		{
			// The last element is the maximum only while the list is sorted ascending, as the
			// collector leaves it.
			get { return _itsRateList != null && _itsRateList.Count > 0 ? _itsRateList[_itsRateList.Count - 1] : _itsMaxRate; }
		}

		public string ItsMode
		{
			get { return _itsMode; }
			set { _itsMode = TrimString(value); }
		}

		public string ItsNetworkType
		{
			get { return _itsNetworkType; }
			set { _itsNetworkType = TrimString(value); }
		}

		public string ItsPrivacyString
		{
			get { return _itsPrivacyString; }
			set { _itsPrivacyString = TrimString(value); }
		}

		public List<double> ItsRateList
		{
			get { return _itsRateList; }
			set { _itsRateList = value; }
		}

		[DisplayName("RSSI")]
		public int ItsRssi
		{
			get { return _itsRssi; }
			set { _itsRssi = value; }
		}

		[DisplayName("Signal Quality")]
		public uint ItsSignalQuality
		{
			get { return _itsSignalQuality; }
			set { _itsSignalQuality = value; }
		}

		public string ItsSsid
		{
			get { return _itsSsid; }

			set
			{
				// DefaultSsid, used internally for hidden networks, is stored as an empty SSID.
				_itsSsid = value == null || value.Equals(Resources.DefaultSsid) ? "" : value;
			}
		}

		[DisplayName("Supported Rates")]
		public string ItsSupportedRates
		{
			// Computed on first read and cached. Later changes to ItsRateList do not change the
			// result.
			get { return _validSupportedRates ?? (_validSupportedRates = ComputeSupportedRates()); }
		}

		public DateTime ItsTimestamp
		{
			get { return _itsTimestamp; }
			set { _itsTimestamp = value; }
		}

		public IeParser.TypeNSettings ItsTypeNSettings
		{
			get { return _itsTypeNSettings; }
			set { _itsTypeNSettings = value; }
		}

		/// <summary>
		/// Clones the WifiData.
		/// </summary>
		public object Clone()
		{
			// Clone gets its own rate list, copied below, but shares the TypeNSettings reference.
			// The supported-rates cache is not copied, so the clone recomputes it.
			WifiData clone = new WifiData(ItsMacAddress.Bytes)
			                 	{
			                 		ItsMode = ItsMode,
			                 		ItsNetworkType = ItsNetworkType,
			                 		ItsPrivacyString = ItsPrivacyString,
			                 		ItsRssi = ItsRssi,
			                 		ItsSignalQuality = ItsSignalQuality,
			                 		ItsSsid = ItsSsid,
			                 		ItsChannel = ItsChannel,
			                 		ItsTimestamp = ItsTimestamp,
			                 		ItsTypeNSettings = ItsTypeNSettings,
			                 		IsTypeN = IsTypeN
			                 	};

			foreach (double rate in ItsRateList)
				clone.ItsRateList.Add(rate);

			return clone;
		}

		/// <summary>
		/// Computes a supported rate string from the (valid) rates (ie doesn't use old measured rates).
		/// </summary>
		/// <returns>Supported rates string from the (valid) rates (ie doesn't use old measured rates).</returns>
		private string ComputeSupportedRates()
		{
			StringBuilder strBuilder = new StringBuilder();
			string concat = "";
			foreach (double rate in ItsRateList)
			{
				strBuilder.Append(concat);
				// [1, 5.5, 11] gives "1 / 5.5 / 11".
				strBuilder.Append(rate);
				concat = " / ";
			}

			return strBuilder.ToString();
		}

		/// <summary>
		/// This function will return an empty string if a trimmable string is passed in.
		/// </summary>
		/// <param name="str"></param>
		/// <returns>str if str is not empty or null, "" otherwise.</returns>
		private static string TrimString(string str)
		{
			// Only null becomes empty. Whitespace is kept as is.
			return !string.IsNullOrEmpty(str) ? str : string.Empty;
		}
	}
}
