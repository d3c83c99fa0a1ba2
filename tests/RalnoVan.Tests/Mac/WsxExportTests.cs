using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using AppKit;
using Macssider.Menu;
using Macssider.Services;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model.Interface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider.Office.ABTesting.Recording;
using RalnoVan.Inssider.Office.ViewModels;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WSXStorage;
using RalnoVan.Tests.Spectrum;
using Xunit;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;
using ISessionInfo = RalnoVan.Tonic.Common.Interfaces.ISessionInfo;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Macssider File > Export... job: the menu item of 007's WSXExportMenuLoader runs 018's
	/// WSXExportMenuViewModel, composed through MEF with the WSXConfigurator, the recording
	/// (WsxDataModel over the SQLite store), Macssider's MacTemplateDbPreparer and
	/// ExportPathProvider, and saves the handed-in capture as a .wsx file.
	/// </summary>
	public class WsxExportTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "wsx-export-" + Guid.NewGuid().ToString("N"));
		private readonly CompositionContainer _container;

		public WsxExportTests()
		{
			Directory.CreateDirectory(Path.Combine(_dir, "Resources"));
			Directory.CreateDirectory(Path.Combine(_dir, "Home", "Logs"));
			// The bundled template: an empty recording.
			var template = new SweepDeviceSQLiteStore(new SqliteConnection());
			template.ReInitializeDatabase(Path.Combine(_dir, "Resources", "Template.wsx"));
			template.CloseDataStoreConnection();

			_container = new CompositionContainer(new TypeCatalog(typeof(WSXExportMenuViewModel), typeof(WSXConfigurator),
				typeof(WsxDataModel), typeof(SweepDeviceSQLiteStore), typeof(MacTemplateDbPreparer), typeof(ExportPathProvider),
				typeof(RecordingFeatureEnabler), typeof(WSXExportMenuLoader)));
			_container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
			_container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
			_container.ComposeExportedValue<OuiPathsProvider>(new LogPaths(Path.Combine(_dir, "Home", "Logs")));
			_container.ComposeExportedValue(new AppInfoProvider("Macssider", Guid.NewGuid(), "1.0", Path.Combine(_dir, "Resources")));
		}

		public void Dispose()
		{
			NSSavePanel.ChosenPath = null;
			_container.Dispose();
			Directory.Delete(_dir, true);
		}

		[Fact]
		public void TheCaptureIsExportedToTheChosenWsxFileAndReadsBack()
		{
			var start = new DateTime(2024, 5, 1, 12, 0, 0);
			var sweeps = new List<SweepDataElement> { WsxRecordingTests.Sweep(start, 10, 20, 30, 40), WsxRecordingTests.Sweep(start.AddMilliseconds(250), 11, 21, 31, 41) };
			var recording = _container.GetExportedValue<IWsxDataModel>();
			recording.Clear();
			recording.CreateNewSession(WsxRecordingTests.Session(1));
			recording.LogNewSweepData(WsxRecordingTests.Session(1), sweeps);

			string chosen = Path.Combine(_dir, "office.wsx");
			NSSavePanel.ChosenPath = chosen;
			// File > Export... as the program's menu loader puts it in the File menu.
			var fileMenu = new NSMenu("File");
			_container.GetExportedValue<WSXExportMenuLoader>().Load(fileMenu);
			var menu = _container.GetExportedValue<WSXExportMenuViewModel>();
			Assert.True(menu.ItsExportCommand.CanExecute(null));
			fileMenu.ItemWithTitle("Export...").PerformActivate();

			Assert.True(File.Exists(chosen));
			Assert.True(menu.ItsCanExportFlag);
			var saved = new WsxDataModel(new SweepDeviceSQLiteStore(new SqliteConnection()));
			saved.UpdateDatabaseWithLoadedFilePath(chosen);
			ISessionInfo session = saved.GetAllSessions().Single();
			Assert.Equal(HardwareVersion.WiSpyDBx, session.ItsHardwareVersion);
			var loaded = saved.GetAllDataForSession(session).ToList();
			Assert.Equal(sweeps.Select(s => s.ItsPayload), loaded.Select(s => s.ItsPayload));
			Assert.Equal(sweeps.Select(s => s.ItsTimestamp), loaded.Select(s => s.ItsTimestamp));
			saved.CloseDatabase();
			// The live recording is still the one being written.
			Assert.Equal(2, recording.GetAllDataForSession(WsxRecordingTests.Session(1)).Count());
		}

		[Fact]
		public void ACancelledSaveWritesNothing()
		{
			_container.GetExportedValue<IWsxDataModel>().Clear();
			NSSavePanel.ChosenPath = null;

			var menu = _container.GetExportedValue<WSXExportMenuViewModel>();
			menu.ItsExportCommand.Execute(null);

			Assert.True(menu.ItsCanExportFlag);
			Assert.Empty(Directory.GetFiles(_dir, "*.wsx"));
			Assert.False(File.Exists(Path.Combine(_dir, "Home", "Template.wsx")));
		}

		private sealed class LogPaths : OuiPathsProvider
		{
			public LogPaths(string logPath) { ItsLogPath = logPath; }
		}
	}
}
