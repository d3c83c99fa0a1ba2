using System;
using System.Collections.Concurrent;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using RalnoVan.Model;
using RalnoVan.Model.Devices;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	public class WiSpyDeviceLayerTests
	{
		/// <summary>
		/// The older Wi-Spy device layer as its DeviceManager joins it on a discovery: the factory makes the device
		/// for a HID path with the default full view (2400-2495 MHz, 333.3 kHz steps, 200 kHz filter) held in the
		/// device's own registers, and the device's file handler, once started, describes it in the incoming sweep
		/// collection.
		/// </summary>
		[Fact]
		public void DiscoveredTestDeviceGetsTheFullViewAndIsDescribedOnceItsHandlerStarts()
		{
			Device device = DeviceFactory.CreateHidDevice(@"\\?\hid#test_wispy#0001");

			Assert.IsType<TestDBx>(device);
			ISweepSettings settings = device.MySweepSettings;
			Assert.Equal(2.4e9f, settings.MyStartFrequencyHz);
			// The step register gives 333 252 Hz for 333.3 kHz, so 95 MHz take 286 readings.
			Assert.Equal(333252f, settings.MyStepSizeHz);
			Assert.Equal(286u, settings.MyReadingsPerSweep);
			Assert.Equal(203.125f, ((SweepSettingsV3)settings).MyFilterBandwidthKhz);

			const int configId = 9301;
			string temp = RalnoVan.Settings.Settings.DefaultTempDirectory;
			string[] before = Directory.Exists(temp) ? Directory.GetFiles(temp, "*.sqlite3") : new string[0];
			IncomingSweepCollection sweeps = IncomingSweepCollection.Instance;
			var handler = new DataFileHandler(device, configId);
			try
			{
				Assert.True(handler.Start());

				Assert.Equal("WiSpy DBx (2400-2495 MHz)", sweeps.SettingsToStringsDict[configId]);
				DeviceModel model = sweeps.SettingsToDeviceModelsDict[configId];
				Assert.Equal(2400f, model.MyMinFrequencyMhz);
				Assert.Equal(286, model.MyReadingsPerSweep);
			}
			finally
			{
				handler.Dispose();
				sweeps.SettingsToStartTimesDict.Remove(configId);
				sweeps.SettingsToSweepsDict.Remove(configId);
				sweeps.SettingsToDeviceModelsDict.Remove(configId);
				foreach (string file in Directory.GetFiles(temp, "*.sqlite3").Except(before))
					File.Delete(file);
			}
		}

		/// <summary>
		/// A range picked on the spectrum view that a 2.4x covers only at its widest step (2400-2520 MHz at
		/// 333.3 kHz needs more than 256 readings) gets the full 256 readings at that step.
		/// </summary>
		[Fact]
		public void AWideRangeOnA24xGetsAllItsReadingsAtTheWidestStep()
		{
			Device device = DeviceFactory.CreateHidDevice(@"\\?\hid#mghid_wispy24x#0004");

			ISweepSettings settings = SweepSettingsFactory.CreateSettingsFromPresetConfig(device, "2400-2520", 2400f, 2520f, 333.3f, 200f);

			Assert.Equal(256u, settings.MyReadingsPerSweep);
			Assert.InRange(settings.MyStopFrequencyHz, 2.5e9f, 2.52e9f);
		}

		/// <summary>
		/// A DBx preset made by 091's older settings factory names its filter by width: the settings block sent
		/// to the device carries that filter, not the default one.
		/// </summary>
		[Fact]
		public void APresetsFilterWidthReachesTheDBxSettingsBlock()
		{
			var preset = new RalnoVan.WiSpy.PresetConfig("2.4 GHz", 2400f, 2483f, 333.3f, 162.5f, 2);

			var settings = (RalnoVan.WiSpy.SweepSettings)RalnoVan.WiSpy.SweepSettingsFactory.CreateSettingsFromPresetConfig(new RalnoVan.WiSpy.CapabilitiesDbx(), preset);

			Assert.Equal(162.5f, settings.FilterBandwidth);
			// The block's third field is the filter width in Hz.
			Assert.Equal(162500u, System.BitConverter.ToUInt32(settings.Bytes, 8));
		}

		/// <summary>
		/// A DBx resolution of 1.5 MHz over 2400-2500 MHz stepped down once moves to the next coded step, 1.216 MHz, not to half.
		/// </summary>
		[Fact]
		public void AWideResolutionSteppedDownMovesToTheNextStep()
		{
			var settings = new RalnoVan.WiSpy.SweepSettings(new RalnoVan.WiSpy.CapabilitiesDbx()) { StartFrequency = 2.4e9f, FreqResolution = 1.5e6f, StopFrequency = 2.5e9f };

			settings.DecrementStepSize();

			Assert.InRange(settings.FreqResolution, 1.2e6f, 1.25e6f);
		}

		/// <summary>
		/// The oldest views' logger generation (091) on the older device layer: the Wi-Spy database handler, once
		/// started on a discovered device, writes the device's settings row into the log database and describes the
		/// device in 091's incoming sweep collection; that collection, loading the row back from the log, makes the
		/// same device model (a recording's settings as the oldest views read them).
		/// </summary>
		[Fact]
		public void WiSpyDatabaseHandlerLogsTheDeviceSettingsThatTheOldestSweepCollectionLoadsBack()
		{
			Device device = DeviceFactory.CreateHidDevice(@"\\?\hid#test_wispy#0002");
			string log = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sqlite3");
			// The log's settings table as the handler's INSERT names its columns (its schema is in no file).
			using (var connection = new SQLiteConnection("Data Source=" + log + ";Version=3;"))
			{
				connection.Open();
				using (var command = new SQLiteCommand("CREATE TABLE settings (id INTEGER, device TEXT, start_time INTEGER, starting_frequency INTEGER, " +
					"frequency_resolution INTEGER, readings_per_sweep INTEGER, amplitude_offset REAL, amplitude_resolution REAL, rssi_max INTEGER)", connection))
					command.ExecuteNonQuery();
			}

			const int configId = 9302;
			RalnoVan.WiSpy.IncomingSweepCollection sweeps = RalnoVan.WiSpy.IncomingSweepCollection.Instance;
			var handler = new RalnoVan.WiSpy.WiSpyDatabaseHandler(device, configId, log);
			try
			{
				Assert.True(handler.Start());
				handler.Stop();

				Assert.Equal("WiSpy DBx @ 2400 - 2495MHz", sweeps.SettingsToStringsDict[configId]);
				Assert.Equal(2400f, sweeps.SettingsToDeviceModelsDict[configId].MyMinFrequencyMhz);

				sweeps.SettingsToStartTimesDict.Remove(configId);
				sweeps.SettingsToDeviceModelsDict.Remove(configId);
				sweeps.LoadConfigIntoDictionaryFromDatabase(configId, log);

				RalnoVan.WiSpy.DeviceModel loaded = sweeps.SettingsToDeviceModelsDict[configId];
				Assert.Equal(RalnoVan.WiSpy.Enums.HardwareVersion.WiSpyDBx, loaded.MyHardwareVersion);
				Assert.Equal(2400000f, loaded.MyStartingFrequencyKhz);
				Assert.Equal(333252f, loaded.MyFrequencyResolutionHz);
				Assert.Equal(286, loaded.MyReadingsPerSweep);
				Assert.Equal(-134f, loaded.MyAmplitudeOffsetDbm);
			}
			finally
			{
				handler.Dispose();
				sweeps.SettingsToStartTimesDict.Remove(configId);
				sweeps.SettingsToSweepsDict.Remove(configId);
				sweeps.SettingsToDeviceModelsDict.Remove(configId);
				sweeps.SettingsToStringsDict.Remove(configId);
				File.Delete(log);
			}
		}

		/// <summary>
		/// The ValdeLia logger (091's other logger of the older device layer), once started on a discovered device,
		/// describes it in 091's incoming sweep collection with the device model its settings give.
		/// </summary>
		[Fact]
		public void ValdeLiaLoggerDescribesTheDeviceInTheOldestSweepCollection()
		{
			Device device = DeviceFactory.CreateHidDevice(@"\\?\hid#test_wispy#0003");
			string log = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sqlite3");
			const int configId = 9303;
			RalnoVan.WiSpy.IncomingSweepCollection sweeps = RalnoVan.WiSpy.IncomingSweepCollection.Instance;
			var logger = new RalnoVan.ValdeLia.ValdeLiaLogger(device, configId, log);
			try
			{
				Assert.True(logger.Start());

				Assert.Equal("WiSpy DBx @ 2400 - 2495MHz", sweeps.SettingsToStringsDict[configId]);
				RalnoVan.WiSpy.DeviceModel model = sweeps.SettingsToDeviceModelsDict[configId];
				Assert.Equal(RalnoVan.WiSpy.Enums.HardwareVersion.WiSpyDBx, model.MyHardwareVersion);
				Assert.Equal(2400f, model.MyMinFrequencyMhz);
				Assert.Equal(286, model.MyReadingsPerSweep);
			}
			finally
			{
				logger.Dispose();
				sweeps.SettingsToStartTimesDict.Remove(configId);
				sweeps.SettingsToSweepsDict.Remove(configId);
				sweeps.SettingsToDeviceModelsDict.Remove(configId);
				File.Delete(log);
			}
		}

		/// <summary>
		/// The ValdeLia logger stopped and started again on the same device starts, and the sweeps the device reads
		/// after the restart reach the log.
		/// </summary>
		[Fact]
		public void ValdeLiaLoggerStartedAgainAfterStopLogsTheNewSweeps()
		{
			Device device = DeviceFactory.CreateHidDevice(@"\\?\hid#test_wispy#0004");
			string log = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sqlite3");
			// The log's sweep table as the logger's INSERT names its columns (its schema is in no file).
			using (var connection = new SQLiteConnection("Data Source=" + log + ";Version=3;"))
			{
				connection.Open();
				using (var command = new SQLiteCommand("CREATE TABLE sweep (settings_id INTEGER, seconds_since_epoch INTEGER, milliseconds INTEGER, sweep_data TEXT)", connection))
					command.ExecuteNonQuery();
			}

			const int configId = 9304;
			RalnoVan.WiSpy.IncomingSweepCollection sweeps = RalnoVan.WiSpy.IncomingSweepCollection.Instance;
			var logger = new RalnoVan.ValdeLia.ValdeLiaLogger(device, configId, log);
			try
			{
				Assert.True(logger.Start());
				logger.Stop();
				Assert.True(logger.Start());

				// The device reads a sweep as its read loop hands one on.
				typeof(Device).GetMethod("InvokeSweepReadEvent", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(device, new object[] { new SweepData(new byte[device.MySweepSettings.MyReadingsPerSweep], DateTime.Now) });
				long logged = 0;
				for (int i = 0; i < 50 && logged == 0; i++)
				{
					Thread.Sleep(100);
					try
					{
						using (var connection = new SQLiteConnection("Data Source=" + log + ";Version=3;"))
						{
							connection.Open();
							using (var command = new SQLiteCommand("SELECT COUNT(*) FROM sweep WHERE settings_id = " + configId, connection))
								logged = (long)command.ExecuteScalar();
						}
					}
					catch (SQLiteException)
					{
						// The logger is writing; read again.
					}
				}
				Assert.Equal(1, logged);
			}
			finally
			{
				logger.Dispose();
				sweeps.SettingsToStartTimesDict.Remove(configId);
				sweeps.SettingsToSweepsDict.Remove(configId);
				sweeps.SettingsToDeviceModelsDict.Remove(configId);
				File.Delete(log);
			}
		}

		/// <summary>
		/// The network Wi-Spy link (091 NetworkConnection, under the network client) reading a frame whose header
		/// TCP delivers in two reads hands on the frame's block.
		/// </summary>
		[Fact]
		public void ANetworkFrameWhoseHeaderArrivesInTwoReadsIsHandedOn()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			try
			{
				using (var client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
					using (TcpClient remote = listener.AcceptTcpClient())
					{
						var link = new NetworkLink(client);
						link.Start();
						byte[] frame = Ralnovan.WiSpy.NetworkMessageFactory.BuildFrame(
							new Ralnovan.WiSpy.CommandBlock { Id = 7, Command = RalnoVan.WiSpy.NetworkBlock.CommandType.Enable });
						NetworkStream stream = remote.GetStream();
						stream.Write(frame, 0, 5);
						Thread.Sleep(200);
						stream.Write(frame, 5, frame.Length - 5);

						Assert.True(link.ItsBlocks.TryTake(out Ralnovan.WiSpy.INetworkBlock block, 5000));
						Assert.Equal(7u, ((Ralnovan.WiSpy.CommandBlock)block).Id);
						link.Stop();
					}
				}
			}
			finally
			{
				listener.Stop();
			}
		}

		/// <summary>
		/// A networked receiver opened as the controlling client (its command port greets it) sends its sweep
		/// parameters and then the start command, each as one text line.
		/// </summary>
		[Fact]
		public void ANetworkReceiverOpenedAsControllerGetsTheStartCommandAsALine()
		{
			var feed = new TcpListener(IPAddress.Loopback, 55555);
			var commands = new TcpListener(IPAddress.Loopback, 55554);
			feed.Start();
			commands.Start();
			var device = new RalnoVan.WiSpy.Devices.SputnikDBx2("127.0.0.1") { ItsSweepSettings = new RalnoVan.WiSpy.SweepSettingsV4() };
			try
			{
				var accepted = commands.AcceptTcpClientAsync();
				var open = System.Threading.Tasks.Task.Run(() => device.Open());
				using (TcpClient controller = accepted.Result)
				{
					NetworkStream stream = controller.GetStream();
					stream.Write(new byte[] { 1 }, 0, 1);
					open.Wait(5000);
					stream.ReadTimeout = 2000;
					var text = new System.Text.StringBuilder();
					var buffer = new byte[256];
					int read;
					try
					{
						while (!text.ToString().EndsWith("start\n") && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
							text.Append(System.Text.Encoding.UTF8.GetString(buffer, 0, read));
					}
					catch (IOException)
					{
					}
					Assert.EndsWith("start\n", text.ToString());
				}
			}
			finally
			{
				device.Close();
				commands.Stop();
				feed.Stop();
			}
		}

		/// <summary>
		/// A value-caps record as HidP_GetValueCaps writes it (72 bytes: the 32-bit logical limits at 40 and 44, the
		/// usage range at 56) reads back through the Windows HID layer's structure with its limits and usages.
		/// </summary>
		[Fact]
		public void AValueCapsRecordReadsBackItsLimitsAndUsages()
		{
			byte[] record = new byte[72];
			BitConverter.GetBytes(-100).CopyTo(record, 40);
			BitConverter.GetBytes(255).CopyTo(record, 44);
			BitConverter.GetBytes((short)3).CopyTo(record, 56);
			var handle = System.Runtime.InteropServices.GCHandle.Alloc(record, System.Runtime.InteropServices.GCHandleType.Pinned);
			var caps = (RalnoVan.WiSpy.Windows.Hid.HidP_Value_Caps)System.Runtime.InteropServices.Marshal.PtrToStructure(
				handle.AddrOfPinnedObject(), typeof(RalnoVan.WiSpy.Windows.Hid.HidP_Value_Caps));
			handle.Free();

			Assert.Equal(-100, caps.LogicalMin);
			Assert.Equal(255, caps.LogicalMax);
			Assert.Equal(3, caps.UsageMin);
		}

		private sealed class NetworkLink : RalnoVan.WiSpy.NetworkConnection
		{
			public readonly BlockingCollection<Ralnovan.WiSpy.INetworkBlock> ItsBlocks = new BlockingCollection<Ralnovan.WiSpy.INetworkBlock>();

			public NetworkLink(TcpClient client) : base(client)
			{
			}

			protected override void ProcessBlock(Ralnovan.WiSpy.INetworkBlock block) => ItsBlocks.Add(block);
		}
	}
}
