// Stand-in for Xamarin.Mac's CoreWlan namespace (the system's Wi-Fi device, which this machine lacks): interfaces that hear the networks of a BSS file in the ManagedWifi stand-in's format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Foundation;

namespace CoreWlan
{
	public enum CWChannelBand : ulong { Unknown = 0, TwoGHz = 1, FiveGHz = 2, SixGHz = 3 }

	public enum CWChannelWidth : ulong { Unknown = 0, TwentyMHz = 1, FourtyMHz = 2, EightyMHz = 3, OneHundredSixtyMHz = 4 }

	public enum CWSecurity : long { None = 0, WEP = 1, WPAPersonal = 2, WPA2Personal = 4, WPAEnterprise = 7, WPA2Enterprise = 9 }

	public enum CWPhyMode : long { None = 0, A = 1, B = 2, G = 3, N = 4, AC = 5 }

	/// <summary>
	/// The Wi-Fi client. It has no interface of its own: a test attaches them with Attach, and a run names a BSS
	/// file in the MANAGEDWIFI_BSS_FILE environment variable, which adds the interface en0 hearing that file.
	/// </summary>
	public class CWWiFiClient : NSObject
	{
		public const string BssFileVariable = "MANAGEDWIFI_BSS_FILE";

		private static readonly List<CWInterface> AttachedInterfaces = new List<CWInterface>();
		private static CWWiFiClient _shared;

		public static CWWiFiClient SharedWiFiClient
		{
			get
			{
				lock (AttachedInterfaces)
				{
					if (_shared == null)
					{
						_shared = new CWWiFiClient();
						string path = Environment.GetEnvironmentVariable(BssFileVariable);
						if (!string.IsNullOrEmpty(path))
						{
							AttachedInterfaces.Add(new CWInterface("en0") { BssFile = Path.GetFullPath(path) });
						}
					}
					return _shared;
				}
			}
		}

		public CWInterface[] Interfaces
		{
			get { lock (AttachedInterfaces) { return AttachedInterfaces.ToArray(); } }
		}

		public static void Attach(CWInterface wifiInterface)
		{
			lock (AttachedInterfaces) { AttachedInterfaces.Add(wifiInterface); }
		}

		public static void Detach(CWInterface wifiInterface)
		{
			lock (AttachedInterfaces) { AttachedInterfaces.Remove(wifiInterface); }
		}
	}

	/// <summary>One Wi-Fi interface; a scan reads its BSS file (none: it hears no network).</summary>
	public class CWInterface : NSObject
	{
		public CWInterface(string name) { InterfaceName = name; }

		public string InterfaceName { get; private set; }

		/// <summary>
		/// The BSS file: tab-separated lines of BSSID, SSID (empty when hidden), RSSI in dBm, link quality, centre
		/// frequency in kHz, the phy and BSS type names, the Dot11AuthAlgorithm and Dot11CipherAlgorithm names, then
		/// optionally the rates and the information elements (hex). Blank lines and lines starting with # are skipped.
		/// </summary>
		public string BssFile { get; set; }

		/// <summary>The networks heard, those named networkName when it is given; null and an error when the file cannot be read.</summary>
		public NSSet<CWNetwork> ScanForNetworksWithName(string networkName, out NSError error)
		{
			error = null;
			var networks = new List<CWNetwork>();
			string[] lines;
			try
			{
				lines = BssFile == null ? new string[0] : File.ReadAllLines(BssFile);
			}
			catch (IOException e)
			{
				error = new NSError(e.Message);
				return null;
			}
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0 || lines[i].TrimStart().StartsWith("#"))
				{
					continue;
				}
				try
				{
					networks.Add(new CWNetwork(lines[i].Split('\t')));
				}
				catch (Exception e) when (e is FormatException || e is OverflowException)
				{
					error = new NSError(string.Format(CultureInfo.InvariantCulture, "{0} line {1}: {2}", BssFile, i + 1, e.Message));
					return null;
				}
			}
			return new NSSet<CWNetwork>(networks.Where(n => networkName == null || n.Ssid == networkName).ToArray());
		}
	}

	/// <summary>One network as a scan reports it, read from a BSS line.</summary>
	public class CWNetwork : NSObject
	{
		private static readonly string[] Ciphers = { "None", "WEP40", "TKIP", "CCMP", "WEP104", "WEP" };
		private readonly CWSecurity[] _security;
		private readonly CWPhyMode _phyMode;

		internal CWNetwork(string[] cells)
		{
			if (cells.Length < 9)
			{
				throw new FormatException("a BSS line has at least 9 tab-separated cells");
			}
			string[] octets = cells[0].Split(':', '-');
			if (octets.Length != 6)
			{
				throw new FormatException("the BSSID has not 6 octets");
			}
			Bssid = string.Join(":", octets.Select(o => byte.Parse(o, NumberStyles.HexNumber, CultureInfo.InvariantCulture).ToString("x2")));
			Ssid = cells[1].Length == 0 ? null : cells[1];
			RssiValue = int.Parse(cells[2], CultureInfo.InvariantCulture);
			WlanChannel = new CWChannel(uint.Parse(cells[4], CultureInfo.InvariantCulture) / 1000, Elements(cells.Length > 10 ? cells[10].Trim() : string.Empty));
			if (!Ciphers.Contains(cells[8], StringComparer.OrdinalIgnoreCase))
			{
				throw new FormatException("not a cipher algorithm: " + cells[8]);
			}
			_security = Security(cells[7].ToUpperInvariant(), cells[8].StartsWith("WEP", StringComparison.OrdinalIgnoreCase));
			_phyMode = PhyMode(cells[5].ToUpperInvariant());
		}

		public string Ssid { get; private set; }

		/// <summary>Lower-case octets joined by colons, as CoreWLAN gives it.</summary>
		public string Bssid { get; private set; }

		public nint RssiValue { get; private set; }

		public CWChannel WlanChannel { get; private set; }

		public bool SupportsSecurity(CWSecurity security)
		{
			return _security.Contains(security);
		}

		/// <summary>The BSS line names one phy type, so a network supports that one mode.</summary>
		public bool SupportsPhyMode(CWPhyMode phyMode)
		{
			return _phyMode == phyMode;
		}

		/// <summary>The security types a network of that authentication (and WEP cipher or not) offers.</summary>
		private static CWSecurity[] Security(string authentication, bool wep)
		{
			switch (authentication)
			{
				case "IEEE80211_OPEN": return new[] { wep ? CWSecurity.WEP : CWSecurity.None };
				case "IEEE80211_SHAREDKEY": return new[] { CWSecurity.WEP };
				case "WPA": return new[] { CWSecurity.WPAEnterprise };
				case "WPA_PSK": return new[] { CWSecurity.WPAPersonal };
				case "WPA_NONE": return new CWSecurity[0];
				case "RSNA": return new[] { CWSecurity.WPA2Enterprise };
				case "RSNA_PSK": return new[] { CWSecurity.WPA2Personal };
				default: throw new FormatException("not an authentication algorithm: " + authentication);
			}
		}

		/// <summary>The mode of a Dot11PhyType name (none for the FHSS, infrared and unknown phys).</summary>
		private static CWPhyMode PhyMode(string phyType)
		{
			switch (phyType)
			{
				case "DSSS": case "HRDSSS": return CWPhyMode.B;
				case "OFDM": return CWPhyMode.A;
				case "ERP": return CWPhyMode.G;
				case "HT": return CWPhyMode.N;
				case "VHT": return CWPhyMode.AC;
				case "UNKNOWN": case "FHSS": case "IRBASEBAND": return CWPhyMode.None;
				default: throw new FormatException("not a phy type: " + phyType);
			}
		}

		/// <summary>The information elements by id; a truncated element ends the walk.</summary>
		private static Dictionary<byte, byte[]> Elements(string hex)
		{
			if (hex.Length % 2 != 0)
			{
				throw new FormatException("the information elements have an odd number of hex digits");
			}
			byte[] ies = Enumerable.Range(0, hex.Length / 2).Select(i => byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)).ToArray();
			var elements = new Dictionary<byte, byte[]>();
			for (int position = 0; position + 2 <= ies.Length && position + 2 + ies[position + 1] <= ies.Length; position += 2 + ies[position + 1])
			{
				elements[ies[position]] = ies.Skip(position + 2).Take(ies[position + 1]).ToArray();
			}
			return elements;
		}
	}

	/// <summary>A network's channel: its number and band from the centre frequency, its width from the HT and VHT operation elements.</summary>
	public class CWChannel : NSObject
	{
		private const byte HtOperationId = 61;
		private const byte VhtOperationId = 192;

		internal CWChannel(uint frequencyMhz, Dictionary<byte, byte[]> elements)
		{
			if (frequencyMhz >= 2412 && frequencyMhz <= 2472)
			{
				ChannelNumber = (frequencyMhz - 2407) / 5;
				ChannelBand = CWChannelBand.TwoGHz;
			}
			else if (frequencyMhz == 2484)
			{
				ChannelNumber = 14;
				ChannelBand = CWChannelBand.TwoGHz;
			}
			else if (frequencyMhz >= 5160 && frequencyMhz <= 5885)
			{
				ChannelNumber = (frequencyMhz - 5000) / 5;
				ChannelBand = CWChannelBand.FiveGHz;
			}
			else if (frequencyMhz >= 5955 && frequencyMhz <= 7115)
			{
				ChannelNumber = (frequencyMhz - 5950) / 5;
				ChannelBand = CWChannelBand.SixGHz;
			}
			else
			{
				throw new FormatException("not a Wi-Fi channel's frequency: " + frequencyMhz + " MHz");
			}
			byte[] ht, vht;
			ChannelWidth = CWChannelWidth.TwentyMHz;
			// HT operation: the secondary channel offset (bits 0-1) and the STA channel width (bit 2).
			if (elements.TryGetValue(HtOperationId, out ht) && ht.Length >= 22 && (ht[1] & 0x03) != 0 && (ht[1] & 0x04) != 0)
			{
				ChannelWidth = CWChannelWidth.FourtyMHz;
			}
			// VHT operation: the channel width (1: 80 MHz, or 160 MHz with a second centre segment; 2, 3: 160 MHz).
			if (elements.TryGetValue(VhtOperationId, out vht) && vht.Length >= 5 && vht[0] != 0)
			{
				ChannelWidth = vht[0] == 1 && vht[2] == 0 ? CWChannelWidth.EightyMHz : CWChannelWidth.OneHundredSixtyMHz;
			}
		}

		public nint ChannelNumber { get; private set; }

		public CWChannelBand ChannelBand { get; private set; }

		public CWChannelWidth ChannelWidth { get; private set; }
	}
}
