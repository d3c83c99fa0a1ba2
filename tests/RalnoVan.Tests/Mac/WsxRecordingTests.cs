extern alias Mac;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using AppKit;
using Foundation;
using Mac::RalnoVan.DataStoreConnection;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.Inssider.Office.ViewModels;
using Mac::RalnoVan.InssiderPlus.Mac.Menu;
using Mac::RalnoVan.Provisioning.Models;
using Mac::RalnoVan.SweepDeviceSqlStore.Services;
using Mac::RalnoVan.Tonic.Common.Enums;
using Mac::RalnoVan.Tonic.Common.Interfaces;
using Mac::RalnoVan.Tonic.Common.Models;
using Mac::RalnoVan.WiSpy.Enums;
using Xunit;
using ChannelBand = Mac::RalnoVan.WiFi.Core.Enums.ChannelBand;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Plus program's File > Recording menu in the container of its signed-in start (MacAppBootstrapper, made
	/// for the user as AuthenticatedUser): 023's RecordingMenuLoader runs 018's WSXRecordingMenuViewModel over the
	/// WSXConfigurator, the recording, the Plus MacTemplateDbPreparer and ExportPathProvider. Start marks the
	/// start of the time frame, Stop and Save... saves the sweeps since then.
	/// </summary>
	[Collection(MacPrograms.Collection)]
	public class WsxRecordingTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "wsx-recording-" + Guid.NewGuid().ToString("N"));
		private readonly string _home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".inssider");
		private readonly bool _homeExisted;
		private readonly bool _templateCopyExisted;
		private readonly BaseBootstrapper _plus;

		public WsxRecordingTests()
		{
			// The program's bundle: its Info.plist and the bundled template, an empty recording.
			Directory.CreateDirectory(_dir);
			File.Copy(Path.Combine(MacPrograms.Folder("RalnoVan.InssiderPlus.Mac"), "Info.plist"), Path.Combine(_dir, "Info.plist"));
			File.Copy(Path.Combine(MacPrograms.Folder("RalnoVan.InssiderPlus.Mac"), "Template.wsx"), Path.Combine(_dir, "Template.wsx"));
			_homeExisted = Directory.Exists(_home);
			_templateCopyExisted = File.Exists(Path.Combine(_home, "Template.wsx"));

			_plus = MacPrograms.Start("RalnoVan.InssiderPlus.Mac", "RalnoVan.InssiderPlus.Mac.AuthenticatedUser", _dir, new User());
		}

		public void Dispose()
		{
			NSSavePanel.ChosenPath = null;
			_plus.Dispose();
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
		public void StopAndSaveSavesTheSweepsSinceStart()
		{
			var parts = new Parts();
			_plus.Satisfy(parts);
			var session = new TonicSweepDeviceSessionInfo(1, (uint)ChannelBand.Band2_4GHZ)
			{
				ItsLiveFlag = true,
				ItsHardwareVersion = HardwareVersion.WiSpyDBx,
				ItsSerialNumber = "serial-1",
				ItsDeviceName = "analyzer",
				ItsStartingFrequencyKhz = 2400000,
				ItsStepSizeHz = 250000,
				ItsReadingsPerSweep = 2,
				ItsAmplitudeOffsetDbm = -134f,
				ItsAmplitudeResolutionDbm = 0.5f
			};
			parts.Recording.Clear();
			parts.Recording.CreateNewSession(session);
			parts.Recording.LogNewSweepData(session, new List<SweepDataElement> { Sweep(DateTime.Now.AddHours(-1), 1, 2) });
			string chosen = Path.Combine(_dir, "recording.wsx");
			NSSavePanel.ChosenPath = chosen;
			var fileMenu = new NSMenu("File");
			parts.Loader.Load(fileMenu);
			NSMenu recording = fileMenu.ItemWithTitle("Recording").Submenu;
			NSMenuItem start = recording.ItemWithTitle("Start");
			NSMenuItem stop = recording.ItemWithTitle("Stop and Save...");
			Assert.False(stop.Enabled);

			start.PerformActivate();
			Assert.False(start.Enabled);
			// The saved time frame is counted in milliseconds after the start, up to the stop.
			WaitPastNow();
			parts.Recording.LogNewSweepData(session, new List<SweepDataElement> { Sweep(DateTime.Now, 3, 4) });
			WaitPastNow();
			stop.PerformActivate();

			Assert.True(start.Enabled);
			var saved = new WsxDataModel(new SweepDeviceSQLiteStore(new SqliteConnection()));
			saved.UpdateDatabaseWithLoadedFilePath(chosen);
			var loaded = saved.GetAllDataForSession(saved.GetAllSessions().Single()).ToList();
			saved.CloseDatabase();
			Assert.Equal(new byte[] { 3, 4 }, Assert.Single(loaded).ItsPayload);
			Assert.Equal("1", parts.Menu.CollectAppCloseData()["start_clicks"]);
			parts.Loader.Dispose();
		}

		private static void WaitPastNow()
		{
			DateTime now = DateTime.Now;
			SpinWait.SpinUntil(() => DateTime.Now > now.AddMilliseconds(2));
		}

		private static SweepDataElement Sweep(DateTime time, params byte[] readings)
		{
			return new SweepDataElement(readings, time, WsxDataElementType.SweepDataCompressedV1);
		}

		private sealed class Parts
		{
			[Import] public IWsxDataModel Recording;
			[Import] public RecordingMenuLoader Loader;
			[Import] public WSXRecordingMenuViewModel Menu;
		}
	}
}
