using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;
using RalnoVan.WiSpy.Enums;
using Xunit;
using ISessionInfo = RalnoVan.Tonic.Common.Interfaces.ISessionInfo;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// Record and reload: the MEF-composed WsxDataModel over the SweepDeviceSQLiteStore writes a
	/// session to a SQLite recording and a second composition loads the same sweeps back from it.
	/// </summary>
	[Collection(RecordingFolder.Collection)]
	public sealed class WsxRecordingTests : IDisposable
	{
		private readonly RecordingFolder _recordingFolder = new RecordingFolder();
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "wsx-" + Guid.NewGuid().ToString("N"));
		private readonly List<CompositionContainer> _containers = new List<CompositionContainer>();

		public WsxRecordingTests()
		{
			Directory.CreateDirectory(_folder);
		}

		public void Dispose()
		{
			foreach (var container in _containers)
				container.Dispose();
			Directory.Delete(_folder, true);
			_recordingFolder.Dispose();
		}

		private IWsxDataModel ComposeModel()
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(WsxDataModel), typeof(SweepDeviceSQLiteStore)));
			container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
			_containers.Add(container);
			return container.GetExportedValue<IWsxDataModel>();
		}

		internal static TonicSweepDeviceSessionInfo Session(int id)
		{
			return new TonicSweepDeviceSessionInfo(id, (uint)ChannelBand.Band2_4GHZ)
			{
				ItsLiveFlag = true,
				ItsHardwareVersion = HardwareVersion.WiSpyDBx,
				ItsSerialNumber = "serial-" + id,
				ItsDeviceName = "analyzer",
				ItsStartingFrequencyKhz = 2400000,
				ItsStepSizeHz = 250000,
				ItsReadingsPerSweep = 4,
				ItsAmplitudeOffsetDbm = -134f,
				ItsAmplitudeResolutionDbm = 0.5f
			};
		}

		internal static SweepDataElement Sweep(DateTime time, params byte[] readings)
		{
			return new SweepDataElement(readings, time, WsxDataElementType.SweepDataCompressedV1);
		}

		[Fact]
		public void ASessionRecordedToAWsxFileLoadsBackWithTheSameSweeps()
		{
			var start = new DateTime(2024, 5, 1, 12, 0, 0);
			var sweeps = new List<SweepDataElement>
			{
				Sweep(start, 10, 20, 30, 40),
				Sweep(start.AddMilliseconds(250), 11, 21, 31, 41),
				Sweep(start.AddMilliseconds(500), 12, 22, 32, 42)
			};

			var recorder = ComposeModel();
			recorder.Clear();
			recorder.CreateNewSession(Session(1));
			recorder.LogNewSweepData(Session(1), sweeps);
			string recording = recorder.GetDatabasePath();
			recorder.CloseDatabase();
			string wsx = Path.Combine(_folder, "capture.wsx");
			File.Copy(recording, wsx);
			((IDisposable)recorder).Dispose();

			var player = ComposeModel();
			player.UpdateDatabaseWithLoadedFilePath(wsx);

			ISessionInfo session = player.GetAllSessions().Single();
			Assert.Equal(1, session.ItsId);
			Assert.Equal(HardwareVersion.WiSpyDBx, session.ItsHardwareVersion);
			var loaded = player.GetAllDataForSession(session).ToList();
			Assert.Equal(sweeps.Select(s => s.ItsPayload), loaded.Select(s => s.ItsPayload));
			Assert.Equal(sweeps.Select(s => s.ItsTimestamp), loaded.Select(s => s.ItsTimestamp));
			Assert.Equal(start, player.GetSweepStartTime());
			Assert.Equal(start.AddMilliseconds(500), player.GetSessionHeadTime(session));
		}
			[Fact]
		public void ATimeWindowLeavesOutItsBeginAndKeepsItsEnd()
		{
			var start = new DateTime(2024, 5, 1, 12, 0, 0);
			var model = ComposeModel();
			model.Clear();
			var session = Session(2);
			model.CreateNewSession(session);
			model.LogNewSweepData(session, Enumerable.Range(0, 4).Select(i => Sweep(start.AddSeconds(i), (byte)i)).ToList());

			var window = model.GetSweepDataForSession(session, start, start.AddSeconds(2)).ToList();

			Assert.Equal(new[] { start.AddSeconds(1), start.AddSeconds(2) }, window.Select(s => s.ItsTimestamp));
			Assert.Equal(start.AddSeconds(3), model.GetSessionLastUpdateDateTime(session));
		}

		[Fact]
		public void OnceAFileIsLoadedLiveSweepsAreNoLongerLogged()
		{
			var start = new DateTime(2024, 5, 1, 12, 0, 0);
			var recorder = ComposeModel();
			recorder.Clear();
			recorder.CreateNewSession(Session(3));
			recorder.LogNewSweepData(Session(3), new List<SweepDataElement> { Sweep(start, 1, 2) });
			string recording = recorder.GetDatabasePath();

			recorder.UpdateDatabaseWithLoadedFilePath(recording);
			recorder.LogNewSweepData(Session(3), new List<SweepDataElement> { Sweep(start.AddSeconds(1), 3, 4) });

			Assert.Single(recorder.GetAllDataForSession(Session(3)));
		}

		[Fact]
		public void SweepsForASessionThatWasNeverCreatedAreRefused()
		{
			var store = new SweepDeviceSQLiteStore(new SqliteConnection());
			store.ReInitializeDatabase(Path.Combine(_folder, "empty.wsx"));

			Assert.Throws<InvalidOperationException>(() => store.LogDataForSession(Session(9), new[] { Sweep(DateTime.UtcNow, 1) }));
			Assert.Equal(DateTime.MinValue, store.GetSweepEndTime());
			store.CloseDataStoreConnection();
		}
	}
}
