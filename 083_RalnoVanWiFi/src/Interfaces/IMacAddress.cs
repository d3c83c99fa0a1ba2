using System;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IMacAddress : IComparable<IMacAddress>
	{
		/// <summary>
		/// ItsUlongValue is the numeric form of these bytes.
		/// </summary>
		Byte[] ItsBytes { get; }
		String ItsRadioStringValue { get; }
		String ItsStringValue { get; }
		/// <summary>
		/// Radio forms identify the physical radio for IAccessPoint.IsSameRadio.
		/// </summary>
		UInt64 ItsUlongRadioValue { get; }
		UInt64 ItsUlongValue { get; }
		String ToString();
		IMacAddress Clone();
		/// <summary>
		/// The numeric form under the names the Wi-Fi detail model (RalnoVan.WiFi.Core) uses as
		/// collection keys; each (with ItsValue and GetShifted below) equals ItsUlongValue.
		/// </summary>
		UInt64 Value { get; }
		UInt64 AsUint64 { get; }
		UInt64 OUITypeMAC { get; }
		UInt64 ItsValue { get; }
		UInt64 GetShifted();
		/// <summary>
		/// A copy of ItsBytes, as the pcap writer puts addresses into frames.
		/// </summary>
		Byte[] GetBytes();
		/// <summary>
		/// True when the locally administered bit of the first octet is set, as in the
		/// random addresses clients use while probing.
		/// </summary>
		Boolean IsMacRandomized { get; }
	}
}
