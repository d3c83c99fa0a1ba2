extern alias Mac;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using AppKit;
using Foundation;
using Mac::Macssider.Menu;
using Mac::RalnoVan.DataStoreConnection;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.Inssider.Office.ViewModels;
using Mac::RalnoVan.SweepDeviceSqlStore.Services;
using Mac::RalnoVan.Tonic.Common.Enums;
using Mac::RalnoVan.Tonic.Common.Interfaces;
using Mac::RalnoVan.Tonic.Common.Models;
using Mac::RalnoVan.WiSpy.Enums;
using RalnoVan.Tests.Spectrum;
using Xunit;
using ChannelBand = Mac::RalnoVan.WiFi.Core.Enums.ChannelBand;
using ISessionInfo = Mac::RalnoVan.Tonic.Common.Interfaces.ISessionInfo;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Macssider File > Export... job in the program's container (its AppBootstrapper, behind the licence
	/// check): the menu item of 007's WSXExportMenuLoader runs 018's WSXExportMenuViewModel over the
	/// WSXConfigurator, the recording (WsxDataModel over the SQLite store), Macssider's MacTemplateDbPreparer
	/// (the bundled template, copied into the user's .inssider folder) and ExportPathProvider.
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class WsxExportTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "wsx-export-" + Guid.NewGuid().ToString("N"));
		private readonly string _home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".inssider");
		private readonly bool _homeExisted;
		private readonly bool _templateCopyExisted;
		private readonly BaseBootstrapper _macssider;
		private readonly RecordingFolder _recordingFolder = new RecordingFolder();

		public WsxExportTests()
		{
			// The program's bundle: its Info.plist and the bundled template, an empty recording.
			Directory.CreateDirectory(_dir);
			File.Copy(Path.Combine(MacPrograms.Folder("Macssider"), "Info.plist"), Path.Combine(_dir, "Info.plist"));
			File.Copy(Path.Combine(MacPrograms.Folder("Macssider"), "Template.wsx"), Path.Combine(_dir, "Template.wsx"));
			_homeExisted = Directory.Exists(_home);
			_templateCopyExisted = File.Exists(Path.Combine(_home, "Template.wsx"));

			_macssider = MacPrograms.Start("Macssider", "AppBootstrapper", _dir);
		}

		public void Dispose()
		{
			NSSavePanel.ChosenPath = null;
			_macssider.Dispose();
			_recordingFolder.Dispose();
			NSBundle.SetMainBundlePath(null);
			Directory.Delete(_dir, true);
			if (!_homeExisted)
			{
				Directory.Delete(_home, true);
			}
			else if (!_templateCopyExisted)
			{
				File.Delete(Path.Combine(_home, "Template.wsx"));
			}
		}

		[Fact]
		public void TheCaptureIsExportedToTheChosenWsxFileAndReadsBack()
		{
			var parts = new Parts();
			_macssider.Satisfy(parts);
			var start = new DateTime(2024, 5, 1, 12, 0, 0);
			var sweeps = new List<SweepDataElement> { Sweep(start, 10, 20, 30, 40), Sweep(start.AddMilliseconds(250), 11, 21, 31, 41) };
			parts.Recording.Clear();
			parts.Recording.CreateNewSession(Session(1));
			parts.Recording.LogNewSweepData(Session(1), sweeps);

			string chosen = Path.Combine(_dir, "office.wsx");
			NSSavePanel.ChosenPath = chosen;
			// File > Export... as the program's menu loader puts it in the File menu.
			var fileMenu = new NSMenu("File");
			parts.Loader.Load(fileMenu);
			Assert.True(parts.Menu.ItsExportCommand.CanExecute(null));
			fileMenu.ItemWithTitle("Export...").PerformActivate();

			Assert.True(File.Exists(chosen));
			Assert.True(parts.Menu.ItsCanExportFlag);
			var saved = new WsxDataModel(new SweepDeviceSQLiteStore(new SqliteConnection()));
			saved.UpdateDatabaseWithLoadedFilePath(chosen);
			ISessionInfo session = saved.GetAllSessions().Single();
			Assert.Equal(HardwareVersion.WiSpyDBx, session.ItsHardwareVersion);
			var loaded = saved.GetAllDataForSession(session).ToList();
			Assert.Equal(sweeps.Select(s => s.ItsPayload), loaded.Select(s => s.ItsPayload));
			Assert.Equal(sweeps.Select(s => s.ItsTimestamp), loaded.Select(s => s.ItsTimestamp));
			saved.CloseDatabase();
			// The live recording is still the one being written.
			Assert.Equal(2, parts.Recording.GetAllDataForSession(Session(1)).Count());
		}

		[Fact]
		public void ACancelledSaveWritesNothing()
		{
			var parts = new Parts();
			_macssider.Satisfy(parts);
			parts.Recording.Clear();
			NSSavePanel.ChosenPath = null;
			var fileMenu = new NSMenu("File");
			parts.Loader.Load(fileMenu);

			fileMenu.ItemWithTitle("Export...").PerformActivate();

			Assert.True(parts.Menu.ItsCanExportFlag);
			// Only the bundled template is there.
			Assert.Single(Directory.GetFiles(_dir, "*.wsx"));
			Assert.Equal(_templateCopyExisted, File.Exists(Path.Combine(_home, "Template.wsx")));
		}

		private static TonicSweepDeviceSessionInfo Session(int id)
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

		private static SweepDataElement Sweep(DateTime time, params byte[] readings)
		{
			return new SweepDataElement(readings, time, WsxDataElementType.SweepDataCompressedV1);
		}

		private sealed class Parts
		{
			[Import] public IWsxDataModel Recording;
			[Import] public WSXExportMenuLoader Loader;
			[Import] public WSXExportMenuViewModel Menu;
		}
	}
}
