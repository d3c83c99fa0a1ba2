// Stand-in for the libusb native library (not available here): one plain USB device whose IN
// transfers are the byte blocks a test hands it; what the host sends OUT is only recorded.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiPry.LibUsb;
using RalnoVan.WiPry.Resources;

namespace RalnoVan.Tests.Spectrum
{
	internal sealed class StandInLibUsb : ILibUsb
	{
		private static readonly IntPtr Handle = new IntPtr(7);

		public ushort Vid;
		public ushort Pid;
		public bool Claimed;
		public bool Closed;
		public readonly BlockingCollection<byte[]> InTransfers = new BlockingCollection<byte[]>();
		public readonly List<byte[]> OutTransfers = new List<byte[]>();

		public IntPtr OpenDeviceWithVidPid(ushort vendorId, ushort productId)
		{
			return vendorId == Vid && productId == Pid ? Handle : IntPtr.Zero;
		}

		public Error ClaimInterface(IntPtr devHandle, int interfaceNumber)
		{
			Claimed = devHandle == Handle;
			return Claimed ? Error.Success : Error.NoDevice;
		}

		public Error ReleaseInterface(IntPtr devHandle, int interfaceNumber)
		{
			Claimed = false;
			return Error.Success;
		}

		public Error BulkTransfer(IntPtr devHandle, byte endpoint, byte[] data, int length, out int actualLength, uint timeout)
		{
			actualLength = 0;
			if (devHandle != Handle || Closed)
			{
				return Error.NoDevice;
			}
			// The host writes to the endpoint the device's code names USB_ENDPOINT_OUT.
			if (endpoint == WiPryConstants.USB_ENDPOINT_OUT)
			{
				lock (OutTransfers) OutTransfers.Add((byte[])data.Clone());
				actualLength = length;
				return Error.Success;
			}
			if (!InTransfers.TryTake(out var block, (int)Math.Min(timeout, 200u)))
			{
				return Error.Timeout;
			}
			Array.Copy(block, data, Math.Min(block.Length, length));
			actualLength = Math.Min(block.Length, length);
			return Error.Success;
		}

		public void Close(IntPtr devHandle)
		{
			Closed = true;
		}
	}
}
