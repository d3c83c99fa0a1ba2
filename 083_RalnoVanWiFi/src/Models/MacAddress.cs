/*
 * Represents a MAC address in byte, string and ulong forms, with radio variants of the string and
 * ulong forms, plus a type. It can be compared against other IMacAddress values.
 */
using System;
using System.Net.NetworkInformation;

using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class MacAddress : IMacAddress, IComparable<IMacAddress>
  {
    public byte[] ItsBytes { get; }
    private MacAddressType? _MacAddressType;
    private static readonly byte[] _BytesOne;
    private readonly byte[] _bytes;
    private static readonly byte[] _BytesTwo;
    private static readonly byte[] _BytesThree;
    private static readonly byte[] _BytesFour;
    public string ItsRadioStringValue { get; }
    public string ItsStringValue { get; }
    private readonly ulong _ulongValue;
    private readonly ulong _ulongRadioValue;
    public MacAddressType ItsType { get; }
    public ulong ItsUlongRadioValue { get; }
    public ulong ItsUlongValue { get; }
    private static readonly byte[] _byteValue;
    private static readonly byte[] _byteValueTwo;
  }
}
