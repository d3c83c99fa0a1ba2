using System;
using System.Globalization;
using System.Linq;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class MacAddress
  {
    /// <summary>
    /// Radios that serve several BSSIDs vary the low nibble of the last octet; the radio form
    /// clears it.
    /// </summary>
    private const byte RADIO_MASK = 0xF0;

    /// <summary>
    /// Reserved addresses the vendor table names, as 48-bit values (a prefix with its low bits clear): the all-zero
    /// OUI no vendor holds, the wildcard BSSID a frame carries while its BSSID is not resolved, and the standard
    /// group addresses (802.1D bridges, broadcast, IPv4 and IPv6 multicast, PTP, IEC 61850, Cisco protocols).
    /// </summary>
    public const ulong InvalidPrefix = 0x000000000000;
    public const ulong UnresolvedBssid = 0xFFFFFFFFFFFF;
    public const ulong SpanningTreePrefix = 0x0180C2000000;
    public const ulong BroadcastPrefix = 0xFFFFFFFFFFFF;
    public const ulong Ipv4MulticastPrefix = 0x01005E000000;
    public const ulong PtpPrefix = 0x011B19000000;
    public const ulong IecMulticastPrefix = 0x010CCD000000;
    public const ulong CiscoPrefix = 0x01000C000000;
    public const ulong Ipv6MulticastPrefix = 0x333300000000;

    /// <summary>
    /// Reads "aa:bb:cc:dd:ee:ff" (':' or '-' separated, or 12 hex digits).
    /// </summary>
    /// <exception cref="FormatException">The text is not six hex octets.</exception>
    public MacAddress(string macAddress) : this(Parse(macAddress))
    {
    }

    /// <summary>
    /// Takes the low 48 bits, most significant octet first, as ItsUlongValue gives them back.
    /// </summary>
    public MacAddress(ulong value) : this(FromUlong(value))
    {
    }

    public MacAddress(byte[] bytes)
    {
      if (bytes == null || bytes.Length != 6)
      {
        throw new ArgumentException("a MAC address has 6 bytes", "bytes");
      }
      _bytes = (byte[])bytes.Clone();
      ItsBytes = _bytes;
      byte[] radio = (byte[])bytes.Clone();
      radio[5] &= RADIO_MASK;
      _ulongValue = ToUlong(bytes);
      _ulongRadioValue = ToUlong(radio);
      ItsUlongValue = _ulongValue;
      ItsUlongRadioValue = _ulongRadioValue;
      ItsStringValue = Format(bytes);
      ItsRadioStringValue = Format(radio);
      ItsType = (bytes[0] & 0x01) == 0 ? MacAddressType.Normal
        : bytes.All(b => b == 0xFF) ? MacAddressType.Broadcast : MacAddressType.Unknown;
    }

    /// <summary>
    /// The six octets, and one of them by its place, under the classic Wi-Fi model's names.
    /// </summary>
    public byte[] Bytes
    {
      get { return ItsBytes; }
    }

    public byte this[int index]
    {
      get { return ItsBytes[index]; }
    }

    public byte[] GetBytes()
    {
      return (byte[])ItsBytes.Clone();
    }

    public ulong Value
    {
      get { return ItsUlongValue; }
    }

    public ulong AsUint64
    {
      get { return ItsUlongValue; }
    }

    public ulong OUITypeMAC
    {
      get { return ItsUlongValue; }
    }

    public ulong ItsValue
    {
      get { return ItsUlongValue; }
    }

    public ulong GetShifted()
    {
      return ItsUlongValue;
    }

    public bool IsMacRandomized
    {
      get { return (_bytes[0] & 0x02) != 0; }
    }

    public IMacAddress Clone()
    {
      return new MacAddress(_bytes);
    }

    public int CompareTo(IMacAddress other)
    {
      return other == null ? 1 : ItsUlongValue.CompareTo(other.ItsUlongValue);
    }

    public override bool Equals(object obj)
    {
      IMacAddress other = obj as IMacAddress;
      return other != null && other.ItsUlongValue == ItsUlongValue;
    }

    public override int GetHashCode()
    {
      return ItsUlongValue.GetHashCode();
    }

    public override string ToString()
    {
      return ItsStringValue;
    }

    private static byte[] Parse(string macAddress)
    {
      string hex = (macAddress ?? string.Empty).Replace(":", string.Empty).Replace("-", string.Empty).Trim();
      if (hex.Length != 12)
      {
        throw new FormatException("not a MAC address: " + macAddress);
      }
      byte[] bytes = new byte[6];
      for (int i = 0; i < 6; i++)
      {
        bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
      }
      return bytes;
    }

    private static ulong ToUlong(byte[] bytes)
    {
      return bytes.Aggregate(0UL, (value, b) => (value << 8) | b);
    }

    private static byte[] FromUlong(ulong value)
    {
      byte[] bytes = new byte[6];
      for (int i = 0; i < 6; i++)
      {
        bytes[i] = (byte)(value >> (8 * (5 - i)));
      }
      return bytes;
    }

    private static string Format(byte[] bytes)
    {
      return string.Join(":", bytes.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
    }
  }
}
