using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RalnoVan.Controller;
using RalnoVan.Infrastructure.Events;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// Switching sessions through the program's session manager (026 SessionManagerController, as the
	/// session panel's blocks call it): the chosen session becomes the selected one and the switch is
	/// announced; leaving the live session for a recording is logged, other switches are not.
	/// </summary>
	public class SessionSwitchTests
	{
		private sealed class EventLog : IUnilyticsLogger
		{
			public readonly List<string> Events = new List<string>();

			public Task LogAsync(string eventType, Dictionary<string, string> eventProperties = null, Dictionary<string, string> userProperties = null)
			{
				Events.Add(eventType);
				return Task.CompletedTask;
			}

			public void Use(IUnilyticsLoggerClient client, Dictionary<string, string> extraSessionData = null) { }

			public Task<bool> LogAppStoppedAsync(bool withError, IEnumerable<IAppDataCollector> collectors = null) => Task.FromResult(false);
		}

		[Fact]
		public void TheChosenSessionIsSelectedAndLeavingLiveForARecordingIsLogged()
		{
			var log = new EventLog();
			var controller = new SessionManagerController(new EventAggregator(), log);
			int announced = 0;
			controller.SessionChangedEvent.ItsEvent += (s, e) => announced++;
			var live = new SweepDeviceSessionInfo(1) { ItsLiveFlag = true };
			var recording = new SweepDeviceSessionInfo(2);

			controller.ChangeSession(live);
			Assert.Same(live, controller.ItsSessionInfo);
			Assert.Empty(log.Events);

			controller.ChangeSession(recording);
			Assert.Same(recording, controller.ItsSessionInfo);
			Assert.Single(log.Events);

			controller.ChangeSession(live);
			Assert.Single(log.Events);
			Assert.Equal(3, announced);
			Assert.Throws<ArgumentNullException>(() => controller.ChangeSession(null));
		}
	}
}
