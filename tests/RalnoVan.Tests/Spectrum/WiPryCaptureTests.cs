using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiPry.Enums;
using RalnoVan.WiPry.LibUsb;
using RalnoVan.WiPry.Models;
using RalnoVan.WiPry.Resources;
using RalnoVan.WiPry.Services;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Models;
using Xunit;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// A WiPry device over the stand-in libusb: the handshake answers and the spectrum packets a
	/// test hands the device's IN endpoint come out as sweeps.
	/// </summary>
	[Collection("hidapi bus")]
	public class WiPryCaptureTests : IDisposable
	{
		private const byte Sop = WiPryConstants.START_OF_PACKET;
		private const byte Valid = WiPryConstants.HEADER_DEV2IOS_RESPONSE_VALID;

		private readonly ILibUsb _previous = LibUsbApi.ItsLibUsb;
		private readonly StandInLibUsb _usb = new StandInLibUsb { Vid = WiPryConstants.USB_VENDOR_ID, Pid = WiPryConstants.USB_PRODUCT_ID };
		private readonly WiPrySweepDevice _device;

		public WiPryCaptureTests()
		{
			LibUsbApi.ItsLibUsb = _usb;
			var identifier = WiPryDeviceIdentifierStore.Clarity();
			_device = new WiPrySweepDevice(identifier);
			// 2400 to 2410 MHz in 1 MHz steps: 11 points a sweep.
			_device.ItsDeviceConfig = WiPryDeviceConfigFactory.CreateConfigFromPresetConfig(
				new PresetConfig(identifier, "test", 2400, 2410, 1000, 2000, 1, 1, 1));
		}

		public void Dispose()
		{
			_device.Dispose();
			LibUsbApi.ItsLibUsb = _previous;
		}

		internal static byte[] Discover(float slope, float offset)
		{
			var reply = new byte[68];
			reply[0] = Sop;
			reply[1] = Valid;
			reply[4] = 3; // candidate
			for (int i = 0; i < 12; i++) reply[8 + i] = (byte)(0xA0 + i);
			BitConverter.GetBytes(slope).CopyTo(reply, 20);
			BitConverter.GetBytes(offset).CopyTo(reply, 24);
			return reply;
		}

		internal static byte[] Ack(byte acknowledgement, int length) =>
			new byte[] { Sop, Valid, acknowledgement }.Concat(new byte[length - 3]).ToArray();

		internal static byte[] Spectrum(IEnumerable<byte> rssi, byte start = Sop) =>
			new byte[] { start, Valid, 0, 0 }.Concat(rssi).ToArray();

		private void HandShake(byte challengeAnswer = Valid)
		{
			_usb.InTransfers.Add(Discover(0.5f, -120f));
			_usb.InTransfers.Add(Ack(challengeAnswer, 4));
			_usb.InTransfers.Add(Ack(Valid, 3));
		}

		[Fact]
		public void SpectrumPacketsOfTheDeviceBecomeSweepsAfterTheHandshake()
		{
			var sweeps = new BlockingCollection<SweepDataEventArgs>();
			HandShake();
			var first = Enumerable.Range(0, 11).Select(i => (byte)(60 + i)).ToArray();
			var second = Enumerable.Range(0, 11).Select(i => (byte)(90 - i)).ToArray();
			_usb.InTransfers.Add(Spectrum(first.Take(6)));
			_usb.InTransfers.Add(Spectrum(first.Skip(6).Concat(second.Take(3))));
			_usb.InTransfers.Add(Spectrum(second.Skip(3)));

			_device.StartScanningAsync(sweeps);

			Assert.True(sweeps.TryTake(out var one, 5000));
			Assert.True(sweeps.TryTake(out var two, 5000));
			Assert.Equal(first, one.ItsSweepData.ItsPayload);
			Assert.Equal(second, two.ItsSweepData.ItsPayload);
			Assert.Equal(_device.ItsDeviceIdentifier, one.ItsSweepData.ItsSweepDataSource);
			Assert.Same(_device.ItsDeviceConfig, one.ItsDeviceConfig);
			Assert.Equal(DeviceState.Streaming, _device.ItsDeviceState);

			// What the discover reply told about the device.
			Assert.Equal("A0A1A2A3A4A5A6A7A8A9AAAB", _device.ItsSiliconId);
			Assert.Equal(3, _device.ItsCandidate);
			Assert.Equal(0.5f, _device.ItsAmplitudeResolutionDbm);
			Assert.Equal(-120f, _device.ItsAmplitudeOffsetDbm);

			// The host sent discover, challenge answer, settings (11 points from 2400 MHz over 10 MHz)
			// and spectrum start, in that order.
			var sent = _usb.OutTransfers.ToList();
			Assert.Equal(new[] { WiPryClarityCommand.DISCOVER, WiPryClarityCommand.CHALLENGE, WiPryClarityCommand.SETTINGS, WiPryClarityCommand.DATA_SPECTRUM },
				sent.Take(4).Select(packet => (WiPryClarityCommand)packet[2]).ToArray());
			var settings = sent[2];
			int tail = 4 + 16 * 24;
			Assert.Equal(11, BitConverter.ToUInt16(settings, tail));
			Assert.Equal(2400, BitConverter.ToUInt16(settings, tail + 4));
			Assert.Equal(10, BitConverter.ToUInt16(settings, tail + 6));
		}

		[Fact]
		public void ADeviceThatRefusesTheChallengeAnswerSendsNoSweepsAndReportsAConfigFailure()
		{
			var failed = new ManualResetEventSlim();
			_device.SweepDeviceConfigFailHandler += (s, e) => failed.Set();
			var sweeps = new BlockingCollection<SweepDataEventArgs>();
			HandShake(challengeAnswer: 0);
			_usb.InTransfers.Add(Spectrum(Enumerable.Repeat((byte)50, 11)));

			_device.StartScanningAsync(sweeps);

			Assert.True(failed.Wait(5000));
			Assert.Equal(DeviceState.Unsupported, _device.ItsDeviceState);
			Assert.Equal(CommunicationStage.ChallengeResponseFailed, _device.ItsCommunicationStage);
			Assert.False(sweeps.TryTake(out _, 300));
			Assert.DoesNotContain(_usb.OutTransfers, packet => packet[2] == (byte)WiPryClarityCommand.DATA_SPECTRUM);
		}

		[Fact]
		public void ABrokenSpectrumPacketDropsThePartSweepAndTheNextWholeSweepComesThrough()
		{
			var sweeps = new BlockingCollection<SweepDataEventArgs>();
			HandShake();
			var whole = Enumerable.Range(1, 11).Select(i => (byte)i).ToArray();
			_usb.InTransfers.Add(Spectrum(Enumerable.Repeat((byte)9, 5)));
			_usb.InTransfers.Add(Spectrum(Enumerable.Repeat((byte)9, 6), start: 0x00));
			_usb.InTransfers.Add(Spectrum(whole));

			_device.StartScanningAsync(sweeps);

			Assert.True(sweeps.TryTake(out var sweep, 5000));
			Assert.Equal(whole, sweep.ItsSweepData.ItsPayload);
			Assert.False(sweeps.TryTake(out _, 300));
		}

		[Fact]
		public void StoppingTellsTheDeviceToStopAndClosingReleasesIt()
		{
			var sweeps = new BlockingCollection<SweepDataEventArgs>();
			HandShake();
			_usb.InTransfers.Add(Spectrum(Enumerable.Repeat((byte)5, 11)));
			_device.StartScanningAsync(sweeps);
			Assert.True(sweeps.TryTake(out _, 5000));

			_device.Close();

			Assert.Equal((byte)WiPryClarityCommand.DATA_STOP, _usb.OutTransfers.Last()[2]);
			Assert.False(_usb.Claimed);
			Assert.True(_usb.Closed);
		}

		[Fact]
		public void NoDeviceAttachedMeansNoWiPryDevice()
		{
			_usb.Vid = 0x1234;
			Assert.Throws<InvalidOperationException>(() => new WiPrySweepDevice(WiPryDeviceIdentifierStore.Clarity()));
		}
	}
}
