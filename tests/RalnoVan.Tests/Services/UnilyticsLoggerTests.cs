using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using UnilyticsStrings = RalnoVan.UnilyticsLogger.MagicStrings;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.UnilyticsLogger.Services;
using Xunit;

namespace RalnoVan.Tests.Services
{
	/// <summary>
	/// The analytics logger as the Chanalyzer start composes it (MEF export, the program's system
	/// facts collector), posting to a client the test hands it.
	/// </summary>
	public class UnilyticsLoggerTests
	{
		private static IUnilyticsLogger ComposedLogger()
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(UnilyticsLoggerService), typeof(SystemInfoCollector)));
			return container.GetExportedValue<IUnilyticsLogger>();
		}

		[Fact]
		public void AnEventIsPostedWithTheSessionsSystemFacts()
		{
			var logger = ComposedLogger();
			var client = new RecordingClient(HttpStatusCode.OK);
			logger.Use(client, new Dictionary<string, string> { { "edition", "spectrum" } });

			logger.LogAsync("ApplicationRun", new Dictionary<string, string> { { "mode", "live" } },
				new Dictionary<string, string> { { "edition", "wifi" } }).Wait();

			var posted = Assert.Single(client.Posts);
			Assert.Equal("ApplicationRun", posted[UnilyticsStrings.EVENT_TYPE_KEY]);
			Assert.Equal("live", ((Dictionary<string, string>)posted[UnilyticsLoggerService.EVENT_PROPERTIES_KEY])["mode"]);
			var user = (Dictionary<string, string>)posted[UnilyticsLoggerService.USER_PROPERTIES_KEY];
			Assert.Equal("wifi", user["edition"]);
			Assert.True(user.ContainsKey("os_version"));
		}

		[Fact]
		public void NothingIsSentBeforeAClientIsSet()
		{
			var logger = ComposedLogger();

			logger.LogAsync("ApplicationRun").Wait();

			Assert.False(logger.LogAppStoppedAsync(false).Result);
		}

		[Fact]
		public void TheStopEventCarriesTheCloseDataAndReportsAnUndeliveredPost()
		{
			var logger = ComposedLogger();
			var client = new RecordingClient(HttpStatusCode.ServiceUnavailable);
			logger.Use(client);

			bool logged = logger.LogAppStoppedAsync(true, new[] { new CloseData() }).Result;

			Assert.False(logged);
			var posted = Assert.Single(client.Posts);
			Assert.Equal(UnilyticsStrings.APP_STOPPED_EVENT, posted[UnilyticsStrings.EVENT_TYPE_KEY]);
			var properties = (Dictionary<string, string>)posted[UnilyticsLoggerService.EVENT_PROPERTIES_KEY];
			Assert.Equal("True", properties[UnilyticsLoggerService.WITH_ERROR_KEY]);
			Assert.Equal("3", properties["sessions"]);
		}

		private class CloseData : IAppDataCollector
		{
			public Dictionary<string, string> CollectAppCloseData()
			{
				return new Dictionary<string, string> { { "sessions", "3" } };
			}
		}

		private class RecordingClient : IUnilyticsLoggerClient
		{
			private readonly HttpStatusCode _answer;

			public RecordingClient(HttpStatusCode answer)
			{
				_answer = answer;
			}

			public List<Dictionary<string, object>> Posts { get; } = new List<Dictionary<string, object>>();

			public Task<HttpResponseMessage> PostDataAsync(Dictionary<string, object> dict)
			{
				Posts.Add(dict);
				return Task.FromResult(new HttpResponseMessage(_answer));
			}

			public Task<HttpResponseMessage> PostDataAsync(string data)
			{
				return Task.FromResult(new HttpResponseMessage(_answer));
			}
		}
	}
}
