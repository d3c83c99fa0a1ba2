using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using Xunit;

namespace RalnoVan.Tests.Model
{
	/// <summary>
	/// The data window's rules over time-stamped elements: playing appends what the head passes,
	/// resetting the tail drops what the span has left behind, a recording ends at its last element.
	/// </summary>
	public class DataWindowTests
	{
		private static readonly DateTime T0 = new DateTime(2026, 1, 1, 12, 0, 0);

		private sealed class Element : IDataElement
		{
			public DateTime MyTimestamp { get; set; }
			public int? ItsKey { get; set; }
			public object Clone() => new Element { MyTimestamp = MyTimestamp, ItsKey = ItsKey };
		}

		// A session of the model: only what the window reads is answered.
		private sealed class OneSessionModel : IDataModel
		{
			public readonly List<IDataElement> Elements = Enumerable.Range(0, 10).Select(i => (IDataElement)new Element { ItsKey = i, MyTimestamp = T0.AddSeconds(i) }).ToList();
			public ISessionInfo Active;
			private static NotSupportedException No() => new NotSupportedException();
			public ISessionInfo ItsActiveSession => Active;
			public IDataStore ItsDataStore { get => throw No(); set => throw No(); }
			public ISessionInfo ItsInactiveSession => null;
			public ISessionInfo CreateSession(ISessionInfo session) => throw No();
			public void DeleteSession(ISessionInfo session) => throw No();
			public DateTime GetUnifiedHeadTime() => throw No();
			public DateTime GetUnifiedTailTime() => throw No();
			public TimeSpan GetActiveSessionTimeSpan() => throw No();
			public IEnumerable<ISessionInfo> GetAllISessionInfo() => throw No();
			public IDictionary<string, string> GetFeatureManifest(string fileName) => throw No();
			public int GetDataElementCountForActiveSession() => throw No();
			public int GetDataElementCountForSession(ISessionInfo session) => Elements.Count;
			public bool SessionHasDataElements(ISessionInfo session) => throw No();
			public bool ActiveSessionHasDataElements() => throw No();
			public IEnumerable<IDataElement> GetDataElements(ISessionInfo session, DateTime tailTime, DateTime headTime) => Elements.Where(e => e.MyTimestamp >= tailTime && e.MyTimestamp <= headTime).ToList();
			public IEnumerable<IDataElement> GetDataElements(ISessionInfo session) => throw No();
			public IEnumerable<IDataElement> GetDataElementsInActiveSession(DateTime tailTime, DateTime headTime) => throw No();
			public DateTime GetSessionHeadTime(ISessionInfo session) => Elements.Max(e => e.MyTimestamp);
			public DateTime GetSessionTailTime(ISessionInfo session) => throw No();
			public TimeSpan GetSessionTimeSpan(ISessionInfo session) => throw No();
			public void Initialize() => throw No();
			public void InsertDataElements(ISessionInfo session, IEnumerable<IDataElement> dataElements) => throw No();
			public void InsertDataElementsInActiveSession(IEnumerable<IDataElement> dataElements) => throw No();
			public bool IsPlayingRecording() => throw No();
			public void UpdateSessionName(ISessionInfo session) => throw No();
			public void UpdateSessionValues(ISessionInfo session) => throw No();
			public void DataStore_DataStoreStateChangedEvent(object sender, DataStoreStateEventArgs e) => throw No();
			public void SetActiveSession(int sessionId) => throw No();
			public void SetInactiveSession(int sessionId) => throw No();
			public int FindFirstValidSessionId() => throw No();
			public Dictionary<int, ISessionInfo> GetAllSessionsDictionary() => throw No();
			public IEnumerable<IDataElement> GetDataElementsBeforeTimeForActiveSession(DateTime itsHeadTime, int itsSizeCap) => throw No();
			public IEnumerable<IDataElement> GetDataElementsBeforeTimeForActiveSession(DataElementType type, DateTime itsHeadTime, int itsSizeCap) => throw No();
			public void FinalizeSession(int itsSessionId, bool deviceRemoved) => throw No();
			public void TruncateSessionData(ISessionInfo sessionInfo) => throw No();
			public bool OpenDataModel(string dataModelPath) => throw No();
			public void CloseDataModel() => throw No();
		}

		// The smallest window: it plays a recording by the span, as the sweep window does.
		private sealed class PlayingWindow : AbstractDataWindow
		{
			public PlayingWindow(IDataModel model) : base(new EventAggregator(), model) { }
			public List<IDataElement> NewSince(int count) => GetSweepsForSessionInfo(count, FullSpectrumSweeps);
			public override void ClearData() => FullSpectrumSweeps.Clear();
			public override StringBuilder GetSweepSqlDumpOfSize(int max) => DataWindowElementCollection.GetSqlDumpOfSize(FullSpectrumSweeps, max);
			public override void PlayDevice() => FullSpectrumSweeps.Play();
			public override bool PlayFile(TimeSpan span) => FullSpectrumSweeps.Play(span);
			public override void PublishDataWindowAlteredEvent() { }
			public override void Reconfigure() => FullSpectrumSweeps.Reconfigure(WindowSpan);
			public override void ResetTail() => FullSpectrumSweeps.ResetTail();
			public override void ResetTailTime() => FullSpectrumSweeps.ResetTail();
			public override void Rewind(DateTime headTime, TimeSpan rewindBy) => FullSpectrumSweeps.Rewind(rewindBy);
			public override void UpdateTimes(DateTime headTime, TimeSpan span) { ItsHeadTime = headTime; WindowSpan = span; }
		}
	
		private static int?[] Keys(IEnumerable<IDataElement> elements) => elements.Select(e => e.ItsKey).ToArray();

		[Fact]
		public void PlayingARecordingAppendsWhatTheHeadPassesAndResettingTheTailDropsWhatTheSpanLeft()
		{
			var model = new OneSessionModel { Active = RalnoVan.SweepDeviceBase.SweepDeviceSessionInfo.NULL };
			var window = new PlayingWindow(model) { WindowSpan = TimeSpan.FromSeconds(3) };
			DataWindowElementCollection sweeps = window.ItsActiveElementCollection;
			sweeps.ResetHead(T0.AddSeconds(-0.5));
			window.Reconfigure();
			Assert.Equal(0, sweeps.Count);

			Assert.False(window.PlayFile(TimeSpan.FromSeconds(2)));     // head 1.5 s: elements 0 and 1
			Assert.Equal(new int?[] { 0, 1 }, Keys(sweeps));
			Assert.False(window.PlayFile(TimeSpan.FromSeconds(4)));     // head 5.5 s: 2 to 5 appended
			Assert.Equal(new int?[] { 2, 3, 4, 5 }, Keys(window.NewSince(2)));
			window.ResetTail();                                          // tail 2.5 s
			Assert.Equal(new int?[] { 3, 4, 5 }, Keys(sweeps));
			Assert.Null(window.NewSince(3));

			Assert.True(window.PlayFile(TimeSpan.FromSeconds(5)));      // head 10.5 s is past the last element (9 s)
			Assert.Throws<ArgumentOutOfRangeException>(() => window.PlayFile(TimeSpan.FromSeconds(-1)));

			window.Rewind(T0, TimeSpan.FromSeconds(-4));                 // head 6.5 s, window from 3.5 s
			Assert.Equal(new int?[] { 4, 5, 6 }, Keys(sweeps));
			var clones = window.GetClonedData(model.Active).ToList();
			Assert.Equal(Keys(sweeps), Keys(clones));
			Assert.DoesNotContain(clones, c => sweeps.Contains(c));
		}
	}
}
