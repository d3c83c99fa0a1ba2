/*
 * Decodes raw information-element bytes onto BSSID and device models: a neighbor list from a
 * reduced-neighbor element, extension elements routed by their first byte to per-extension
 * parsers, a single neighbor-report capability bit, HE capability and MCS/stream data, 6 GHz
 * operation data and HT-style channel data. Each parser reads infoElem.GetBytes(), returns early
 * when the buffer is too short, and writes straight onto the passed object. MaxMcsIndex and
 * MaxSpatialStreams are merged with values already present rather than replaced.
 */
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Helpers;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalnoVan.WiFi.Core.Services
{
	public static partial class IEParser
	{
		/// <summary> Parses out all the bytes from a Reduced Neighbor Report IE </summary>
		/// <param name="bssid">The device associated with the passed in IE</param>
		/// <param name="infoElem">The RNR IE</param>
		private static void ParseReducedNeighborInfo(IBssidDetails bssid, InformationElement infoElem)
		{
			int neighborAPCount, TBTTHeader;
			OperatingClass OperatingClass;
			uint channelNumber;
			List<ReducedNeighborInfo> reducedNeighborList;
			int dataStartIndex;
			ReducedNeighborInfo reducedNeighbor;

			if (infoElem.SizeInBytes == 0)
			{
				return;
			}

			try
			{
				var bytes = infoElem.GetBytes();
				if (bytes.Length < 4)
				{
					return;
				}
				// The loop below runs while the count is >= 0, so it reads nibble+1 entries: an
				// upper nibble of 2 yields three neighbors.
				neighborAPCount = bytes[0] >> 4 & 0x0F;
				// This value is both the byte length of every entry and the key into
				// RnrTbttFieldsByGroup, which gives the ordered field layout for that length.
				TBTTHeader = bytes[1] & 0x7F;
				OperatingClass = (OperatingClass)bytes[2];
				channelNumber = bytes[3];
				// Unknown entry lengths abort without touching NeighborReports.
				if (!RnrTbttFieldsByGroup.ContainsKey(TBTTHeader))
				{
					return;
				}

				var requiredHeaderFields = RnrTbttFieldsByGroup[TBTTHeader];

				dataStartIndex = 4;
				reducedNeighborList = new List<ReducedNeighborInfo>();
				while (neighborAPCount >= 0)
				{
					int byteOffset;
					byte byteBeingProcessed;
					// A truncated entry returns before the assignment at the end, so neighbors
					// already parsed in this call are dropped, not stored.
					if (dataStartIndex + TBTTHeader > bytes.Length)
					{
						return;
					}
					byte[] tempBytes = new byte[TBTTHeader];
					Utils.ByteCopy(bytes, dataStartIndex, tempBytes, 0, TBTTHeader);
					reducedNeighbor = new ReducedNeighborInfo();
					reducedNeighbor.OperatingClass = OperatingClass;
					reducedNeighbor.ChannelNumber = channelNumber;

					// byteOffset walks tempBytes in field-list order; Offset fields are skipped as
					// one byte. A layout needing more bytes than TBTTHeader throws and lands in
					// the catch below.
					byteOffset = 0;
					foreach (var requiredField in requiredHeaderFields)
					{
						switch (requiredField)
						{
							case RNRTBTTFields.Offset:
								byteOffset += 1;
								break;
							case RNRTBTTFields.Bssid:
								reducedNeighbor.Bssid = (MacAddress.CreateMacAddress(tempBytes, byteOffset));
								byteOffset += 6;
								break;
							case RNRTBTTFields.ShortSsid:
								reducedNeighbor.SSID = new byte[4];
								Utils.ByteCopy(tempBytes, byteOffset, reducedNeighbor.SSID, 0, 4);
								byteOffset += 4;
								break;
							case RNRTBTTFields.BssParameters:
								byteBeingProcessed = tempBytes[byteOffset];
								// Bits 1, 2, 3, 4 and 6 are read; bits 0, 5 and 7 are ignored.
								reducedNeighbor.SameSsid = Utils.GetBool(byteBeingProcessed & 0x02);
								reducedNeighbor.MultipleBssid = Utils.GetBool(byteBeingProcessed & 0x04);
								reducedNeighbor.TransmittedBssid = Utils.GetBool(byteBeingProcessed & 0x08);
								reducedNeighbor.MemberOfColocatedEss = Utils.GetBool(byteBeingProcessed & 0x10);
								reducedNeighbor.IsColocated = Utils.GetBool(byteBeingProcessed & 0x40);
								byteOffset += 1;
								break;
							case RNRTBTTFields.PSD:
								// The byte is read as signed and halved, so 0xF6 (-10) becomes
								// -5.0; the post-increment advances the offset.
								reducedNeighbor.Psd20 = (sbyte)tempBytes[byteOffset++] / (double)2;
								break;
						}
					}
					reducedNeighborList.Add(reducedNeighbor);
					dataStartIndex += TBTTHeader;
					neighborAPCount -= 1;
				}
				bssid.NeighborReports = reducedNeighborList;
			}
			catch (IndexOutOfRangeException e)
			{
				// Only index errors are handled; NeighborReports keeps whatever value it had
				// before this call.
				Utils.AppTrace("Index out of range exception when trying to parse RNR information element.\n{0}", Utils.GetExceptionString(e));
			}
		}

		/// <summary> Hands an Extension IE to the parser for its Element ID Extension </summary>
		/// <param name="bssid">The device associated with the passed in IE</param>
		/// <param name="infoElem">The Extension IE</param>
		private static void ParseExtendedElement(IBssidDetails bssid, InformationElement infoElem)
		{
			byte[] bytes = infoElem.GetBytes();
			if (bytes.Length == 0)
			{
				return;
			}
			// Handlers receive the whole element including this ID byte, so their offsets count
			// from it; IDs other than these four are ignored.
			byte extensionId = bytes[0];
			switch (extensionId)
			{
				case 35:
					ParseWideChannelInfo(bssid, infoElem);
					break;
				case 36:
					ParseSixGHzOperation(bssid, infoElem);
					break;
				case 38:
					ParseMuEdcaParameterSet(bssid, infoElem);
					break;
				case 106:
					ParseEhtOperation(bssid, infoElem);
					break;
			}
		}

		private static void ParseBitFlagElement(IBaseDeviceDetails device, InformationElement infoElem)
		{
			byte[] bytes = infoElem.GetBytes();
			if (bytes.Length == 0)
			{
				return;
			}
			// Only bit 1 of the first byte is used.
			device.NeighborReportSupported = (bytes[0] & 0x02) == 0x02;
		}

		/// <summary> Parses the PHY capabilities and the supported MCS and NSS set from a HE Capabilities IE </summary>
		/// <param name="device">The device associated with the passed in IE</param>
		/// <param name="infoElem">The HE Capabilities IE</param>
		private static void ParseWideChannelInfo(IBaseDeviceDetails device, InformationElement infoElem)
		{
			byte[] bytes;
			int index;
			byte[] phyCapabilities;
			uint maxMcs;

			// Set before the length check, so even a truncated element marks the device as AX.
			device.PhyType = PhyTypes.AX;
			bytes = infoElem.GetBytes();
			if (bytes.Length < 20)
			{
				return;
			}
			// Bytes 7 to 17 are copied, leaving index at 18; the 20-byte minimum covers the two
			// map bytes at 18 and 19.
			index = 7;
			phyCapabilities = new byte[11];
			Utils.ByteCopy(bytes, index, phyCapabilities, 0, 11);
			device.Capabilities.HeChannelWidthSet = phyCapabilities[0];
			// Bytes 1 and 2 of the copy form a little-endian value; the remaining copied bytes are
			// not used.
			device.Capabilities.HePhyCapabilities = (ushort)(phyCapabilities[1] | phyCapabilities[2] << 8);
			index += 11;
			// Low two bits of byte 18: 0 gives 7, 1 gives 9, 2 gives 11; 3 leaves MaxMcsIndex
			// unchanged. The result never lowers an existing value.
			maxMcs = (uint)(bytes[index] & 0x03);
			if (maxMcs != 0x03)
			{
				device.MaxMcsIndex = Math.Max((uint)(maxMcs * 2 + 7), device.MaxMcsIndex.GetValueOrDefault());
			}

			// Little-endian map from bytes 18 and 19. Two-bit groups are counted until the first
			// 0x03: 0xFFFA has groups 10, 10, 11, giving 2 streams. The count stops at 8 if no
			// group is 0x03.
			ushort mcsMap = (ushort)(bytes[index++] | bytes[index++] << 8);
			uint? spatialStreams = 0;
			while (spatialStreams < 8)
			{
				if ((mcsMap & 0x03) == 0x03)
				{
					break;
				}
				mcsMap = (ushort)(mcsMap >> 2);
				spatialStreams++;
			}
			// Merged with any earlier value through Utils.GetNullableMax.
			device.MaxSpatialStreams = Utils.GetNullableMax<uint>(device.MaxSpatialStreams, spatialStreams);
		}

		/// <summary> Parses out all the bytes from a HE Operation IE </summary>
		/// <param name="bssid">The device associated with the passed in IE</param>
		/// <param name="infoElem">The new HE IE</param>
		private static void ParseSixGHzOperation(IBssidDetails bssid, InformationElement infoElem)
		{
			uint centerFrequencySegment0 = 0, centerFrequencySegment1 = 0;
			double minimumRate = 0;
			int channelWidth = 0;
			byte[] bytes = infoElem.GetBytes();
			if (bytes.Length < 6)
			{
				return;
			}
			int index = 1;
			// Upper nibble of byte 1 joined with byte 2 shifted left by 4, kept to 10 bits: 0x50
			// and 0x03 give 0x35.
			bssid.HeTxopDurationRtsThreshold = (bytes[index++] >> 4 | bytes[index++] << 4) & 0x3FF;
			// Bit 1 of byte 3 gates the channel block parsed further down.
			bool sixGHzInfoPresent = Utils.GetBool(bytes[index++] & 0x02);
			//BSSColor Info (ref: IEEE 802.11-2021 Section 9.4.2.249 Figure 9-618t)
			byte bssColorInfo = bytes[index++];
			bssid.HeBssColor = bssColorInfo & 0x3F;
			bssid.BssColorAbsentInBeacon = Utils.GetBool(bssColorInfo & 0x40);
			// Only the low two bits of byte 5 are read; index then skips to 7, past byte 6.
			int basicMcs = bytes[index] & 0x03;
			index = index + 2;
			// A code other than 3 means MCS 0 on one stream; 3 clears the MCS and sets zero
			// streams.
			if (basicMcs != 0x03)
			{
				bssid.HeBasicMcsIndex = 0;
				bssid.HeBasicSpatialStreams = 1;
			}
			else
			{
				bssid.HeBasicMcsIndex = null;
				bssid.HeBasicSpatialStreams = 0;
			}

			// The channel block needs bytes 7 through 11, hence index + 5.
			if (!sixGHzInfoPresent || bytes.Length < index + 5)
			{
				return;
			}

			var channelInfo = bssid.ChannelInfo;
			channelInfo.IsSixGHz = true;
			byte primaryChannel = bytes[index++];
			channelInfo.PrimaryChannel = primaryChannel;
			channelInfo.CenterChannel = primaryChannel;
			// Code 0 leaves the width as it was and keeps the center on the primary channel; code
			// 3 takes its center from segment 1 rather than segment 0.
			channelWidth = bytes[index++] & 0x03;
			centerFrequencySegment0 = bytes[index++];
			centerFrequencySegment1 = bytes[index++];
			minimumRate = bytes[index];
			switch (channelWidth)
			{
				case 1:
					channelInfo.SetChannelWidth(Enums.ChannelWidth.Width40MHz);
					channelInfo.CenterChannel = centerFrequencySegment0;
					break;
				case 2:
					channelInfo.SetChannelWidth(Enums.ChannelWidth.Width80MHz);
					channelInfo.CenterChannel = centerFrequencySegment0;
					break;
				case 3:
					channelInfo.SetChannelWidth(Enums.ChannelWidth.Width160MHz);
					channelInfo.CenterChannel = centerFrequencySegment1;
					break;
			}

			// Only created when the 6 GHz block is present and complete.
			bssid.SixGHzOperationInfo = new SixGHzOperationInfo
			{
				CenterFrequencySegment0 = centerFrequencySegment0,
				CenterFrequencySegment1 = centerFrequencySegment1,
				MinimumRate = minimumRate
			};
		}

		/// <summary> Parses the primary channel, secondary channel and protection fields of a HT Operation IE </summary>
		/// <param name="bssid">The device associated with the passed in IE</param>
		/// <param name="infoElem">The HT Operation IE</param>
		private static void ParseHeOperationInfo(IBssidDetails bssid, InformationElement infoElem)
		{
			byte[] bytes;
			byte primaryChannel;
			int secondaryChannelOffset;

			// Any size other than 22 is ignored entirely, including the PhyType update.
			if (infoElem.SizeInBytes != 22)
			{
				return;
			}

			bssid.PhyType = PhyTypes.N;
			bytes = infoElem.GetBytes();
			primaryChannel = bytes[0];
			secondaryChannelOffset = bytes[1] & 0x03;
			bssid.ChannelInfo.PrimaryChannel = primaryChannel;
			bssid.ChannelInfo.CenterChannel = primaryChannel;
			if (secondaryChannelOffset > 0)
			{
				bssid.ChannelInfo.SetChannelWidth(Enums.ChannelWidth.Width40MHz);
				// Offset code 3 with a primary above 4 puts the secondary 4 below, for example 6
				// gives 2. Otherwise it is 4 above, for example 36 with code 1 gives 40.
				bssid.ChannelInfo.SecondaryChannel = (uint)(primaryChannel + (secondaryChannelOffset == 0x03 && primaryChannel > 4 ? -4 : 4));
			}
			else
			{
				bssid.ChannelInfo.SetChannelWidth(Enums.ChannelWidth.Width20MHz);
			}
			// Bit 2 of byte 2.
			bssid.Capabilities.NonGreenfieldStationsPresent = (bytes[2] & 0x04) > 0;
		}
	}
}
