// Stand-in for ManagedWifi (not served by any registry here): a plain adapter host that reports only the adapters and BSS entries it is handed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ManagedWifi.Wlan;

namespace ManagedWifi
{
    /// <summary>Tells that an adapter arrived or left.</summary>
    public class InterfaceNotificationEventsArgs : EventArgs
    {
    }

    /// <summary>One adapter-host notification; handlers attach to ItsEvent.</summary>
    public sealed class InterfaceNotificationEvent
    {
        public event EventHandler<InterfaceNotificationEventsArgs> ItsEvent;

        /// <summary>Older callers attach with client.InterfaceArrivedEvent += handler.</summary>
        public static InterfaceNotificationEvent operator +(InterfaceNotificationEvent notification, EventHandler<InterfaceNotificationEventsArgs> handler)
        {
            notification.ItsEvent += handler;
            return notification;
        }

        public static InterfaceNotificationEvent operator -(InterfaceNotificationEvent notification, EventHandler<InterfaceNotificationEventsArgs> handler)
        {
            notification.ItsEvent -= handler;
            return notification;
        }

        internal void Raise(object sender)
        {
            EventHandler<InterfaceNotificationEventsArgs> handler = ItsEvent;
            if (handler != null)
            {
                handler(sender, new InterfaceNotificationEventsArgs());
            }
        }
    }

    /// <summary>
    /// The adapter host. It has no adapter of its own: a test attaches them with Attach, and a run
    /// names a BSS file in the MANAGEDWIFI_BSS_FILE environment variable, which adds one adapter
    /// reading that file on every scan. Every client sees the same adapters and notifications.
    /// </summary>
    public class WlanClient
    {
        public const string BssFileVariable = "MANAGEDWIFI_BSS_FILE";

        private static readonly List<WlanInterface> AttachedInterfaces = new List<WlanInterface>();
        private static readonly InterfaceNotificationEvent Arrived = new InterfaceNotificationEvent();
        private static readonly InterfaceNotificationEvent Removed = new InterfaceNotificationEvent();
        private static bool _bssFileRead;

        public WlanClient()
        {
            string path;
            lock (AttachedInterfaces)
            {
                if (_bssFileRead)
                {
                    return;
                }
                _bssFileRead = true;
                path = Environment.GetEnvironmentVariable(BssFileVariable);
            }
            if (!string.IsNullOrEmpty(path))
            {
                Attach(WlanInterface.FromBssFile(path));
            }
        }

        public WlanInterface[] Interfaces
        {
            get
            {
                lock (AttachedInterfaces)
                {
                    return AttachedInterfaces.ToArray();
                }
            }
        }

        /// <summary>The notification; += and -= hand the same one back, so setting it changes nothing.</summary>
        public InterfaceNotificationEvent InterfaceArrivedEvent
        {
            get { return Arrived; }
            set { }
        }

        public InterfaceNotificationEvent InterfaceRemovedEvent
        {
            get { return Removed; }
            set { }
        }

        /// <summary>Plugs an adapter in and tells every client.</summary>
        public static void Attach(WlanInterface wlanInterface)
        {
            lock (AttachedInterfaces)
            {
                if (AttachedInterfaces.Contains(wlanInterface))
                {
                    return;
                }
                AttachedInterfaces.Add(wlanInterface);
            }
            Arrived.Raise(wlanInterface);
        }

        /// <summary>Pulls an adapter out and tells every client.</summary>
        public static void Detach(WlanInterface wlanInterface)
        {
            lock (AttachedInterfaces)
            {
                if (!AttachedInterfaces.Remove(wlanInterface))
                {
                    return;
                }
            }
            Removed.Raise(wlanInterface);
        }
    }

    /// <summary>
    /// One adapter. Its lists are what it was last handed: by SetBssList, or read from its BSS
    /// file when that is set and on every Scan.
    /// </summary>
    public class WlanInterface
    {
        private WlanBssEntryN[] _bssEntries = new WlanBssEntryN[0];
        private WlanAvailableNetwork[] _availableNetworks = new WlanAvailableNetwork[0];
        private string _bssFile;
        private System.Net.NetworkInformation.NetworkInterface _networkInterface;

        public WlanInterface(Guid interfaceGuid, string interfaceDescription)
        {
            InterfaceGuid = interfaceGuid;
            InterfaceDescription = interfaceDescription;
        }

        public Guid InterfaceGuid { get; private set; }

        public string InterfaceDescription { get; private set; }

        /// <summary>
        /// The system's network interface of this adapter: the one paired with it by
        /// PairNetworkInterface, else the one whose id is the adapter's GUID (none on a system
        /// whose interfaces are not named by GUID).
        /// </summary>
        public System.Net.NetworkInformation.NetworkInterface NetworkInterface
        {
            get
            {
                if (_networkInterface != null)
                {
                    return _networkInterface;
                }
                string id = InterfaceGuid.ToString("B");
                foreach (System.Net.NetworkInformation.NetworkInterface candidate in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (string.Equals(candidate.Id, id, StringComparison.OrdinalIgnoreCase))
                    {
                        return candidate;
                    }
                }
                return null;
            }
        }

        /// <summary>Pairs the adapter with a system network interface, as a driver would.</summary>
        public void PairNetworkInterface(System.Net.NetworkInformation.NetworkInterface networkInterface)
        {
            _networkInterface = networkInterface;
        }

        /// <summary>A file of BSS lines (see LoadBssFile); it is read now and on every Scan.</summary>
        public string BssFile
        {
            get { return _bssFile; }
            set
            {
                _bssFile = value;
                if (value != null)
                {
                    LoadBssFile(value);
                }
            }
        }

        /// <summary>An adapter fed from a BSS file, with a GUID made from the file's path.</summary>
        public static WlanInterface FromBssFile(string path)
        {
            string fullPath = Path.GetFullPath(path);
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(fullPath));
            }
            WlanInterface wlanInterface = new WlanInterface(new Guid(hash), "BSS file " + Path.GetFileName(fullPath));
            wlanInterface.BssFile = fullPath;
            return wlanInterface;
        }

        /// <summary>Hands the adapter the entries its next lists report.</summary>
        public void SetBssList(WlanBssEntryN[] bssEntries, WlanAvailableNetwork[] availableNetworks)
        {
            _bssEntries = bssEntries ?? new WlanBssEntryN[0];
            _availableNetworks = availableNetworks ?? new WlanAvailableNetwork[0];
        }

        /// <summary>A scan reads the BSS file again; without one the lists stay as handed.</summary>
        public void Scan()
        {
            if (_bssFile != null)
            {
                LoadBssFile(_bssFile);
            }
        }

        public WlanBssEntryN[] GetNetworkBssList()
        {
            return (WlanBssEntryN[])_bssEntries.Clone();
        }

        /// <summary>The stand-in keeps no profiles, so the flags change nothing.</summary>
        public WlanAvailableNetwork[] GetAvailableNetworkList(WlanGetAvailableNetworkFlags flags)
        {
            return (WlanAvailableNetwork[])_availableNetworks.Clone();
        }

        /// <summary>
        /// Reads BSS lines, tab-separated: BSSID (aa:bb:cc:dd:ee:ff), SSID (empty when hidden),
        /// RSSI in dBm, link quality 0-100, centre frequency in kHz, then the names of the
        /// Dot11PhyType, Dot11BssType, Dot11AuthAlgorithm and Dot11CipherAlgorithm values, and
        /// optionally the rates (comma-separated, 500 kbps units) and the information elements
        /// (hex). Blank lines and lines starting with # are skipped. The available-network list
        /// gets one entry per SSID, from its first line.
        /// </summary>
        /// <exception cref="FormatException">A line cannot be read; the message names it.</exception>
        public void LoadBssFile(string path)
        {
            List<WlanBssEntryN> bssEntries = new List<WlanBssEntryN>();
            List<WlanAvailableNetwork> availableNetworks = new List<WlanAvailableNetwork>();
            HashSet<string> ssids = new HashSet<string>();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0 || lines[i].TrimStart().StartsWith("#"))
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                WlanBssEntryN entry;
                try
                {
                    entry = ParseBssLine(cells);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is IndexOutOfRangeException)
                {
                    throw new FormatException(string.Format(CultureInfo.InvariantCulture, "{0} line {1}: {2}", path, i + 1, e.Message), e);
                }
                bssEntries.Add(entry);
                if (ssids.Add(cells[1]))
                {
                    WlanAvailableNetwork network = new WlanAvailableNetwork();
                    network.dot11Ssid = entry.BaseEntry.dot11Ssid;
                    network.dot11DefaultAuthAlgorithm = (Dot11AuthAlgorithm)Enum.Parse(typeof(Dot11AuthAlgorithm), cells[7], true);
                    network.dot11DefaultCipherAlgorithm = (Dot11CipherAlgorithm)Enum.Parse(typeof(Dot11CipherAlgorithm), cells[8], true);
                    network.wlanSignalQuality = entry.BaseEntry.linkQuality;
                    availableNetworks.Add(network);
                }
            }
            SetBssList(bssEntries.ToArray(), availableNetworks.ToArray());
        }

        private static WlanBssEntryN ParseBssLine(string[] cells)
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
            byte[] ssid = Encoding.UTF8.GetBytes(cells[1]);
            if (ssid.Length > 32)
            {
                throw new FormatException("the SSID is longer than 32 bytes");
            }
            Enum.Parse(typeof(Dot11AuthAlgorithm), cells[7], true);
            Enum.Parse(typeof(Dot11CipherAlgorithm), cells[8], true);

            WlanBssEntryN entry = new WlanBssEntryN();
            entry.BaseEntry.dot11Bssid = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                entry.BaseEntry.dot11Bssid[i] = byte.Parse(octets[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            entry.BaseEntry.dot11Ssid.SSID = new byte[32];
            Array.Copy(ssid, entry.BaseEntry.dot11Ssid.SSID, ssid.Length);
            entry.BaseEntry.dot11Ssid.SSIDLength = (uint)ssid.Length;
            entry.BaseEntry.rssi = int.Parse(cells[2], CultureInfo.InvariantCulture);
            entry.BaseEntry.linkQuality = uint.Parse(cells[3], CultureInfo.InvariantCulture);
            entry.BaseEntry.chCenterFrequency = uint.Parse(cells[4], CultureInfo.InvariantCulture);
            entry.BaseEntry.dot11BssPhyType = (Dot11PhyType)Enum.Parse(typeof(Dot11PhyType), cells[5], true);
            entry.BaseEntry.dot11BssType = (Dot11BssType)Enum.Parse(typeof(Dot11BssType), cells[6], true);
            List<ushort> rates = new List<ushort>();
            if (cells.Length > 9 && cells[9].Trim().Length > 0)
            {
                foreach (string rate in cells[9].Split(','))
                {
                    rates.Add(ushort.Parse(rate.Trim(), CultureInfo.InvariantCulture));
                }
            }
            entry.BaseEntry.wlanRateSet.Rates = rates.ToArray();
            string ies = cells.Length > 10 ? cells[10].Trim() : string.Empty;
            if (ies.Length % 2 != 0)
            {
                throw new FormatException("the information elements have an odd number of hex digits");
            }
            entry.IEs = new byte[ies.Length / 2];
            for (int i = 0; i < entry.IEs.Length; i++)
            {
                entry.IEs[i] = byte.Parse(ies.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return entry;
        }
    }
}
