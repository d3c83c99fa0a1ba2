using System;
using System.IO;
using System.Linq;
using Chanalyzer;
using RalnoVan.Infrastructure.Events;
using RalnoVan.InterfererIdentifier;
using RalnoVan.InterfererIdentifier.Model;
using RalnoVan.InterfererIdentifier.SqlStore;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The interferer identifier store (053, as AppBindingsModule binds it) writes an identifier with
	/// its sample, device, sweeps and widths into an SQLite file and reads it back.
	/// </summary>
	public class InterfererIdentifierStoreTests
	{
		/// <summary>A sample of 2440-2460 MHz taken by a Wi-Spy, with its powers and one sweep.</summary>
		private static InterfererIdentifierSample WiSpySample()
		{
			var sample = new InterfererIdentifierSample { ItsSampleStartMhz = 2440, ItsSampleStopMhz = 2460, ItsDevice = new Device(7) { ItsName = "WiSpy" } };
			sample.ItsDevice.ChannelWidth = 20f;
			sample.ItsDevice.DutyCycle = 0.4f;
			sample.AveragePower = -70f;
			sample.PeakPower = -50f;
			sample.MinimumY = -90f;
			sample.MaximumY = -40f;
			sample.AddSweep(new SweepDataElement(new byte[] { 10, 20, 30 }, new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc), DataElementType.Sweep));
			return sample;
		}

		/// <summary>A store opened at the path holding one identifier, "Oven", with one Wi-Spy sample.</summary>
		private static InterfererIdentifierDataStore StoreWithAnOven(string path)
		{
			var store = new InterfererIdentifierDataStore(new EventAggregator());
			store.OpenDataStore(path);
			var identifier = new RalnoVan.InterfererIdentifier.InterfererIdentifier { ItsName = "Oven", ItsCategory = new InterfererCategory(4), ItsLine = new byte[] { 1, 2, 3, 4 } };
			identifier.AddSample(WiSpySample());
			store.AddInterfererIdentifier(identifier);
			return store;
		}

		[Fact]
		public void SavesAndReadsBackAnIdentifier()
		{
			string path = Path.Combine(Path.GetTempPath(), "interferers-" + Guid.NewGuid().ToString("N") + ".db");
			var store = new InterfererIdentifierDataStore(new EventAggregator());
			try
			{
				store.OpenDataStore(path);

				var identifier = new RalnoVan.InterfererIdentifier.InterfererIdentifier { ItsName = "Oven", ItsCategory = new InterfererCategory(4), ItsLine = new byte[] { 1, 2, 3, 4 } };
				identifier.DetectionThreshold = 0.7f;
				identifier.AddWidth(20f);
				identifier.AddSample(WiSpySample());

				Assert.True(store.AddInterfererIdentifier(identifier) > 1);

				var read = store.GetInterfererIdentifierByName("Oven");
				Assert.Equal(1, read.ItsId);
				Assert.Equal(4, read.ItsCategory.ItsId);
				Assert.Equal(4, read.ItsLine.Length);
				Assert.Equal(1f, read.SweepsSeen);
				Assert.Equal(0.7f, read.DetectionThreshold);
				Assert.Equal(new[] { 20f }, read.Widths);
				var readSample = read.ItsSamples.Single();
				Assert.Equal(20f, readSample.ChannelWidth);
				Assert.Equal(-50f, readSample.PeakPower);
				Assert.Equal("WiSpy", readSample.ItsDevice.ItsName);
				Assert.Equal(0.4f, readSample.ItsDevice.DutyCycle);
				Assert.Equal(new byte[] { 10, 20, 30 }, ((SweepDataElement)readSample.ItsSweeps.Single()).ToArray());

				// An identifier whose samples saw no sweep is refused.
				var unseen = new RalnoVan.InterfererIdentifier.InterfererIdentifier { ItsName = "Idle", ItsCategory = new InterfererCategory(4), ItsLine = new byte[] { 1 } };
				Assert.Throws<ArgumentOutOfRangeException>(() => store.AddInterfererIdentifier(unseen));
			}
			finally
			{
				store.Dispose();
				File.Delete(path);
			}
		}

		[Fact]
		public void ASampleAddedToAStoredIdentifierIsSavedOnceHoweverOftenItIsUpdated()
		{
			string path = Path.Combine(Path.GetTempPath(), "interferers-" + Guid.NewGuid().ToString("N") + ".db");
			var store = StoreWithAnOven(path);
			try
			{
				var stored = store.GetInterfererIdentifierByName("Oven");

				stored.AddSample(WiSpySample());
				store.UpdateInterfererIdentifier(stored);
				store.UpdateInterfererIdentifier(stored);

				Assert.Equal(2, store.GetInterfererIdentifierByName("Oven").ItsSamples.Count);
			}
			finally
			{
				store.Dispose();
				File.Delete(path);
			}
		}

		/// <summary>
		/// Opening another capture in Spectrum mode clears the store (MainForm.RefreshAnalyzerState through
		/// DataStoreConnections): the samples' sweeps go, the identifier, its sample and the sample's device stay.
		/// </summary>
		[Fact]
		public void ClearingTheStoreDropsTheSweepsAndKeepsTheDevices()
		{
			string path = Path.Combine(Path.GetTempPath(), "interferers-" + Guid.NewGuid().ToString("N") + ".db");
			var store = StoreWithAnOven(path);
			try
			{

				((IInterfererIdentifierDataStore)store).Clear();

				var readSample = store.GetInterfererIdentifierByName("Oven").ItsSamples.Single();
				Assert.Equal("WiSpy", readSample.ItsDevice.ItsName);
				Assert.Empty(readSample.ItsSweeps);
			}
			finally
			{
				store.Dispose();
				File.Delete(path);
			}
		}
	}
}
