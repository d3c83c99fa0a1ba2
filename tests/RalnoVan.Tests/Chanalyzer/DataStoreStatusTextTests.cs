using System;
using System.Collections.Generic;
using RalnoVan.Controller;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using Xunit;
using Activity = RalnoVan.Model.Events.DataStoreStateEventArgs.DataStoreActivity;
using State = RalnoVan.Model.Events.DataStoreStateEventArgs.DataStoreActivityState;

namespace RalnoVan.Tests.Chanalyzer
{
	public class DataStoreStatusTextTests
	{
		private readonly EventAggregator _aggregator = new EventAggregator();
		private readonly List<string> _texts = new List<string>();
		private readonly DataStoreStateController _controller;

		public DataStoreStatusTextTests()
		{
			_controller = new DataStoreStateController(_aggregator, new List<IDataModel>());
			_aggregator.GetEvent<DatabaseStateChangeEvent>().Subscribe(e => _texts.Add(e.ItsMessage), true);
		}

		private void Publish(Activity activity, State state, string message = null)
		{
			_aggregator.GetEvent<DataStoreStateChangeEvent>().Publish(new DataStoreStateEventArgs(message, activity, state));
			GC.KeepAlive(_controller);
		}

		/// <summary>
		/// Opening a recording: the status bar says it is loading, then names the opened file; a
		/// "new" clears the text with null.
		/// </summary>
		[Fact]
		public void OpeningARecordingShowsLoadingThenTheFileName()
		{
			Publish(Activity.Open, State.Clearing);
			Publish(Activity.Open, State.Working);
			Publish(Activity.Opened, State.Unwinding, "Lab.wsx");
			Publish(Activity.New, State.Cleared);

			Assert.Equal(new[] { RalnoVan.Controller.Localization.LOADING_NEW_FILE, string.Empty, "File opened: Lab.wsx", null }, _texts);
		}

		[Fact]
		public void AnActivityTheStateDoesNotHandleThrows()
		{
			Assert.Throws<ArgumentOutOfRangeException>(() => Publish(Activity.Opened, State.Clearing));
			Assert.Throws<ArgumentOutOfRangeException>(() => Publish(Activity.Open, State.Complete));
			Assert.Empty(_texts);
		}
	}
}
