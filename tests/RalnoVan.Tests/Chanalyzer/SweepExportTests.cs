using System;
using System.IO;
using System.Linq;
using System.Text;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// What the main form exports and saves: the sweep table (MainForm.BuildSweepDataReport) reads the
	/// sweeps the played window holds through DataElementRepository.Current, and "save session" copies
	/// the sweep data model's store file (SessionStore.Connection.SaveAs); the model is 070's over the
	/// 071 SQLite store.
	/// </summary>
	public sealed class SweepExportTests : IDisposable
	{
		private static readonly DateTime T0 = new DateTime(2026, 3, 1, 9, 0, 0);

		private readonly string _file = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid().ToString("N") + ".db");
		private readonly string _copy = Path.Combine(Path.GetTempPath(), "saved-" + Guid.NewGuid().ToString("N") + ".db");
		private readonly StickyEventAggregator _events = new StickyEventAggregator();
		private readonly SweepDeviceDataModel _model;
		private readonly Window _window;

		// The smallest window over the project's AbstractDataWindow (070 SweepDeviceDataWindow is written
		// against a later data model); the export reads only its active element collection.
		private sealed class Window : AbstractDataWindow
		{
			public Window(IEventAggregator events, IDataModel model) : base(events, model) { }
			public override void ClearData() => FullSpectrumSweeps.Clear();
			public override StringBuilder GetSweepSqlDumpOfSize(int max) => DataWindowElementCollection.GetSqlDumpOfSize(FullSpectrumSweeps, max);
			public override void PlayDevice() => FullSpectrumSweeps.Play();
			public override bool PlayFile(TimeSpan span) => FullSpectrumSweeps.Play(span);
			public override void PublishDataWindowAlteredEvent() { }
			public override void Reconfigure() => FullSpectrumSweeps.Reconfigure(WindowSpan);
			public override void ResetTail() => FullSpectrumSweeps.ResetTail();
			public override void ResetTailTime() => FullSpectrumSweeps.ResetTail();
			public override void Rewind(DateTime headTime, TimeSpan rewindBy) => FullSpectrumSweeps.Rewind(rewindBy);
			public override void UpdateTimes(DateTime headTime, TimeSpan span)
			{
				WindowSpan = span;
				FullSpectrumSweeps.ResetHead(headTime);
				Reconfigure();
			}
		}

		public SweepExportTests()
		{
			_model = new SweepDeviceDataModel(_events, new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(_events, new SqliteConnection()), new TimeSpanSynchronizer());
			_model.OpenDataModel(_file);
			ISessionInfo session = _model.CreateSession(new SweepDeviceSessionInfo(3) { ItsSessionName = "recording" });
			_model.InsertDataElements(session, Enumerable.Range(0, 10)
				.Select(i => new SweepDataElement(new byte[] { (byte)i, 1, 2 }, T0.AddSeconds(i))).ToList());
			_model.SetActiveSession(session.ItsKey);
			_window = new Window(_events, _model);
		}

		public void Dispose()
		{
			DataWindowProvider.SetDataWindow(null, DataModelType.Unknown);
			_model.CloseDataModel();
			File.Delete(_file);
			File.Delete(_copy);
		}

		[Fact]
		public void TheSweepTableReadsTheSweepsThePlayedWindowHoldsOldestFirst()
		{
			Assert.Empty(DataElementRepository.Current.Elements);   // no window played yet

			_window.UpdateTimes(T0.AddSeconds(6), TimeSpan.FromSeconds(3));
			DataWindowProvider.SetDataWindow(_window, DataModelType.SweepDevice);

			var rows = DataElementRepository.Current.Elements;
			Assert.Equal(Enumerable.Range(3, 4).Select(i => T0.AddSeconds(i)), rows.Select(e => e.Timestamp));
			Assert.Equal(new byte[] { 3, 1, 2 }, ((SweepDataElement)rows[0]).ItsPayload);
			// The list is the export's own copy: the window keeps its sweeps.
			rows.Clear();
			Assert.Equal(4, DataElementRepository.Current.Elements.Count);
		}

		[Fact]
		public void SavingTheSessionCopiesTheStoreFileWhichOpensWithItsSweeps()
		{
			Assert.True(_model.SessionStore.Connection.SaveAs(_copy));

			var reopened = new SweepDeviceDataModel(_events, new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(_events, new SqliteConnection()), new TimeSpanSynchronizer());
			Assert.True(reopened.OpenDataModel(_copy));
			ISessionInfo saved = Assert.Single(reopened.GetAllISessionInfo());
			Assert.Equal("recording", ((SweepDeviceSessionInfo)saved).ItsSessionName);
			Assert.Equal(10, reopened.GetDataElementCountForSession(saved));
			reopened.CloseDataModel();

			// A store with no file saves nothing.
			var empty = new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(_events, new SqliteConnection());
			Assert.False(empty.Connection.SaveAs(_copy + ".none"));
			Assert.False(File.Exists(_copy + ".none"));
		}
	}
}
