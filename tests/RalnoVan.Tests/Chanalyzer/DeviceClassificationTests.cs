using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using RalnoVan.DeviceClassification;
using RalnoVan.Model;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// Interferer classification (026 DeviceClassificationEngine): a handed-in sweep is matched
	/// against the active signatures on the engine's thread, and the shared collection of
	/// classified devices is updated from it.
	/// </summary>
	public sealed class DeviceClassificationTests : IDisposable
	{
		private const int ConfigId = 4711;
		private const int Readings = 200;
		private static readonly float[] Line = { 0, 4, 10, 18, 26, 30, 26, 18, 10, 4, 0 };

		private readonly ClassifierSignature _signature;
		private readonly ClassifiedDeviceCollection _devices = new ClassifiedDeviceCollection();
		private DeviceClassificationEngine _engine;

		public DeviceClassificationTests()
		{
			// A Wi-Spy 2.4x model: 2400 MHz up, 0.5 MHz a reading, RSSI 0..255 (noise floor RSSI 48).
			var model = new DeviceModel
			{
				MyHardwareVersion = HardwareVersion.WiSpy24X,
				MyStartingFrequencyKhz = 2400000,
				MyFrequencyResolutionHz = 500000,
				MyReadingsPerSweep = Readings,
				MyAmplitudeResolutionDbm = 0.5f,
				MyAmplitudeOffsetDbm = -134,
				MyRssiMax = 255
			};
			model.InitializeLookupTables();
			IncomingSweepCollection sweeps = IncomingSweepCollection.Instance;
			sweeps.SettingsToDeviceModelsDict[ConfigId] = model;
			sweeps.SettingsToSweepsDict[ConfigId] = new List<SweepData>();
			sweeps.ActivateConfigId(ConfigId);

			// The user marks the transmitter's readings in a captured sweep (the outline view's
			// "new signature"): its shape, peak frequency and least density become the signature.
			float[] densities;
			float[] captured = Sweep(58, out densities);
			_signature = new ClassifierSignature("Analog video", ClassifierSignatureCategory.Video, captured, densities,
				sweeps.MhzToFreqPt(2437.5f), sweeps.MhzToFreqPt(2442.5f));
		}

		public void Dispose()
		{
			_engine?.Dispose();
		}

		/// <summary>A noise-floor sweep with the signature's shape standing <paramref name="lift"/> above it at 2440 MHz.</summary>
		private static float[] Sweep(float lift, out float[] densities)
		{
			IncomingSweepCollection sweeps = IncomingSweepCollection.Instance;
			var amplitudes = new float[Readings];
			densities = new float[Readings];
			for (int i = 0; i < Readings; i++)
				amplitudes[i] = 48;
			for (int j = 0; j < Line.Length; j++)
			{
				int point = sweeps.MhzToFreqPt(2440f - 0.5f * 5 + 0.5f * j);
				amplitudes[point] = Line[j] + lift;
				densities[point] = 0.5f;
			}
			return amplitudes;
		}

		private bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 60; i++)
			{
				lock (_devices)
				{
					if (condition())
						return true;
				}
				Thread.Sleep(100);
			}
			return false;
		}

		[Fact]
		public void A_sweep_carrying_the_signature_is_classified_as_that_transmitter()
		{
			// The transmitter is already shown with no score yet: the engine's match refreshes it.
			var shown = new ClassifiedDevice(_signature, 0f, 0, 0f);
			_devices.Add(shown);
			_engine = new DeviceClassificationEngine(_devices, new List<ClassifierSignature> { _signature });

			float[] densities;
			float[] amplitudes = Sweep(58, out densities);
			_engine.ClassifyTransmitters(amplitudes, densities);

			Assert.True(WaitFor(() => shown.MyScore > 0));
			lock (_devices)
			{
				Assert.Single(_devices);
				Assert.Equal(1f, shown.MyScore);
				Assert.Equal(2440f, shown.MyFrequency);
				Assert.Equal("Analog video - 1%", shown.MyName);
				// The peak, RSSI 88, read through the model's table: 88 * 0.5 - 134 dBm.
				Assert.Equal(-90f, shown.MyAmplitude);
			}
		}

		[Fact]
		public void A_first_find_is_announced_and_the_engine_classifies_on()
		{
			_engine = new DeviceClassificationEngine(_devices, new List<ClassifierSignature> { _signature });
			float[] densities;
			_engine.ClassifyTransmitters(Sweep(58, out densities), densities);
			Assert.True(WaitFor(() => _devices.Count == 1));
			ClassifiedDevice found;
			lock (_devices)
			{
				found = _devices[0];
				found.MyScore = 0f;
			}

			// The find notified Growl on the engine's thread; the next sweep is still classified.
			_engine.ClassifyTransmitters(Sweep(58, out densities), densities);

			Assert.True(WaitFor(() => found.MyScore > 0));
		}

		/// <summary>A sweep of the classifier's buffer: the same reading at every step.</summary>
		private static SweepData Flat(byte rssi, int readings)
		{
			var data = new byte[readings];
			for (int i = 0; i < readings; i++)
				data[i] = rssi;
			return new SweepData(data, DateTime.Now);
		}

		[Fact]
		public void A_transmitter_at_the_band_edge_is_counted_in_the_classifiers_density()
		{
			// The classifier controller's sweep buffer (026 Controller.DeviceClassification.ClassifySweepCollection)
			// fed one sweep of the noise floor, RSSI 48, with a transmitter at RSSI 90 on its first step.
			var buffer = new RalnoVan.Controller.DeviceClassification.ClassifySweepCollection { MyMaxSweeps = 10 };
			SweepData sweep = Flat(48, Readings);
			sweep[0] = 90;
			buffer.AddSweeps(new[] { sweep });

			Assert.Equal(90, buffer.MaxRssiEver);
			Assert.Equal(0.1f, buffer.MyNormalizedDensityMap[0, 90]);
			Assert.Equal(0.1f, buffer.MyNormalizedDensityMap[1, 48]);
		}

		[Fact]
		public void A_sweep_of_another_length_leaves_the_classifiers_buffer_in_turn()
		{
			// After a time span change the buffer is cleared to the model's size; a device restart
			// then hands in one sweep with a reading more than the model has.
			var buffer = new RalnoVan.Controller.DeviceClassification.ClassifySweepCollection { MyMaxSweeps = 2 };
			buffer.Clear();
			buffer.AddSweeps(new[] { Flat(60, Readings + 1) });
			for (int i = 0; i < 3; i++)
				buffer.AddSweeps(new[] { Flat(48, Readings) });

			Assert.Equal(2, buffer.Count);
			Assert.Equal(1f, buffer.MyNormalizedDensityMap[0, 48]);
		}

		[Fact]
		public void A_shown_transmitter_not_matched_for_a_second_is_dropped()
		{
			var shown = new ClassifiedDevice(_signature, 0.8f, 0, -90f) { MyLastUpdateTime = DateTime.Now.AddSeconds(-5) };
			_devices.Add(shown);
			_engine = new DeviceClassificationEngine(_devices, new List<ClassifierSignature> { _signature });

			// The peak stands 10 above the threshold, less than half the signature's height: no match.
			float[] densities;
			float[] amplitudes = Sweep(38, out densities);
			_engine.ClassifyTransmitters(amplitudes, densities);

			Assert.True(WaitFor(() => _devices.Count == 0));
			Assert.Equal(0.8f, shown.MyScore);
		}
	}
}
