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
	}
}
