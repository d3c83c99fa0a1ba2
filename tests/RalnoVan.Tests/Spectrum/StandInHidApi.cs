// Stand-in for the hidapi native library (not available here): a plain HID bus that holds only the
// devices and input reports a test hands it; it sends nothing anywhere.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using RalnoVan.WiSpy.HidApi.Models;

namespace RalnoVan.Tests.Spectrum
{
	internal sealed class StandInHidApi : IHidApi
	{
		internal sealed class Device
		{
			public string Path;
			public ushort Vid;
			public ushort Pid;
			public ushort Usage;
			public string Product;
			public readonly BlockingCollection<byte[]> InputReports = new BlockingCollection<byte[]>();
			public readonly List<byte[]> FeatureReportsReceived = new List<byte[]>();
			public bool HeldElsewhere;
		}

		private readonly List<Device> _devices = new List<Device>();
		private readonly Dictionary<IntPtr, Device> _open = new Dictionary<IntPtr, Device>();
		private readonly List<IntPtr> _allocations = new List<IntPtr>();
		// Handles are unique across buses: a reader left over from an earlier test finds no device here.
		private static int s_lastHandle;

		public Device Attach(string path, ushort vid, ushort pid, ushort usage, string product = "")
		{
			var device = new Device { Path = path, Vid = vid, Pid = pid, Usage = usage, Product = product };
			lock (_devices) _devices.Add(device);
			return device;
		}

		public void Detach(Device device)
		{
			lock (_devices) _devices.Remove(device);
		}

		public int OpenHandles(Device device)
		{
			lock (_devices) return _open.Values.Count(open => open == device);
		}

		public IntPtr hid_enumerate(ushort vendorId, ushort productId)
		{
			Device[] matching;
			lock (_devices)
			{
				matching = _devices.Where(d => (vendorId == 0 || d.Vid == vendorId) && (productId == 0 || d.Pid == productId)).ToArray();
			}

			// Builds the native linked list of device infos back to front, as hidapi hands it out.
			IntPtr next = IntPtr.Zero;
			foreach (var device in Enumerable.Reverse(matching))
			{
				var info = new HidDevice.HidDeviceInfo
				{
					Path = Keep(Marshal.StringToHGlobalAnsi(device.Path)),
					Vid = device.Vid,
					Pid = device.Pid,
					ProductWChar = Keep(Marshal.StringToHGlobalUni(device.Product)),
					Usage = device.Usage,
					Next = next
				};
				next = Keep(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(HidDevice.HidDeviceInfo))));
				Marshal.StructureToPtr(info, next, false);
			}
			return next;
		}

		public void hid_free_enumeration(IntPtr devs)
		{
			lock (_allocations)
			{
				_allocations.ForEach(Marshal.FreeHGlobal);
				_allocations.Clear();
			}
		}

		public IntPtr hid_open_path(string path)
		{
			lock (_devices)
			{
				var device = _devices.FirstOrDefault(d => d.Path == path);
				if (device == null || device.HeldElsewhere)
				{
					return IntPtr.Zero;
				}
				var handle = new IntPtr(Interlocked.Increment(ref s_lastHandle));
				_open[handle] = device;
				return handle;
			}
		}

		public void hid_close(IntPtr device)
		{
			lock (_devices) _open.Remove(device);
		}

		public int hid_read_timeout(IntPtr device, byte[] data, uint length, int milliseconds)
		{
			Device open;
			lock (_devices)
			{
				if (!_open.TryGetValue(device, out open)) return -1;
			}
			if (!open.InputReports.TryTake(out var report, milliseconds)) return 0;
			var count = (int)Math.Min(length, (uint)report.Length);
			Array.Copy(report, data, count);
			return count;
		}

		public int hid_send_feature_report(IntPtr device, byte[] data, int length)
		{
			lock (_devices)
			{
				if (!_open.TryGetValue(device, out var open)) return -1;
				open.FeatureReportsReceived.Add(data.Take(length).ToArray());
				return length;
			}
		}

		public int hid_get_feature_report(IntPtr device, byte[] data, uint length) => -1;

		public string hid_error(IntPtr device) => "stand-in: no such open device";

		public int hid_exit() => 0;

		private IntPtr Keep(IntPtr pointer)
		{
			lock (_allocations) _allocations.Add(pointer);
			return pointer;
		}
	}
}
