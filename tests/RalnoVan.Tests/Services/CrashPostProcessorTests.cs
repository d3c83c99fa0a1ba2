using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Cloud.Models;
using RalnoVan.Cloud.Services;
using RalnoVan.Cloud.WindowsTools;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalnoVan.Tests.Services
{
	/// <summary>
	/// The crash post-processor's work as its Main joins it (settings from its arguments, the
	/// session cache over the copy storage, one crash processed), on folders of this machine.
	/// </summary>
	public class CrashPostProcessorTests : IDisposable
	{
		/// <summary>
		/// Main's settings hold only the proxy list from its arguments; with no proxy given every
		/// setting reads as its default.
		/// </summary>
		private sealed class NoSettings : RalnoVan.Infrastructure.Interfaces.IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key) => default(T);

			public void WriteDefaultSetting<T>(string key, T value)
			{
			}
		}

		private readonly string _root = Path.Combine(Path.GetTempPath(), "post-processor-" + Guid.NewGuid().ToString("N"));
		private string SessionFolder => Path.Combine(_root, "session-42");

		public void Dispose()
		{
			if (Directory.Exists(_root))
				Directory.Delete(_root, true);
		}

		private SessionCacheService CacheOverStorage(string storageRoot)
		{
			var settings = new NoSettings();
			var cacheService = new SessionCacheService(
				new CopyStorageService(new StorageConnector(settings, storageRoot), settings, "crashes", "sessions"), null);
			cacheService.InitializeSession(SessionFolder);
			return cacheService;
		}

		private void CacheOneSession(SessionCacheService cache)
		{
			cache.CacheSession(new Session(7) { ItsSiteName = "Office" });
		}

		[Fact]
		public void ACrashedSessionIsCopiedToStorageUnderTheCrashId()
		{
			var cache = CacheOverStorage(Path.Combine(_root, "storage"));
			CacheOneSession(cache);

			Assert.True(PostProcessService.ProcessACrashAsync(cache, "crash-9", CancellationToken.None).Result);

			var copy = Assert.Single(Directory.GetFiles(Path.Combine(_root, "storage", "crashes", "sessions")));
			Assert.Equal("crash-9_1.sesh", Path.GetFileName(copy));
			Assert.Equal("Office", (string)JObject.Parse(File.ReadAllText(copy))["site_name"]);
			Assert.Empty(Directory.GetFiles(SessionFolder, "*.sesh"));
		}

		[Fact]
		public void MainCopiesTheSessionFolderUnderTheCrashIdIntoTheUsersStorage()
		{
			Directory.CreateDirectory(SessionFolder);
			File.WriteAllText(Path.Combine(SessionFolder, "1700000000.sesh"), "{\"site_name\":\"Office\"}");
			var main = typeof(RalnoVan.Cloud.Windows.PostProcessor.Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
			// Main keeps its storage in the user's local application data, which Mono finds through XDG_DATA_HOME.
			string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_root, "data"));
			int exitCode;
			try
			{
				exitCode = ((Task<int>)main.Invoke(null, new object[] { new[] { "crash-9", SessionFolder } })).Result;
			}
			finally
			{
				Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
			}

			Assert.Equal(0, exitCode);
			var copy = Assert.Single(Directory.GetFiles(Path.Combine(_root, "data", "RalnoVan", "Storage"), "*.sesh", SearchOption.AllDirectories));
			Assert.Equal("crash-9_1.sesh", Path.GetFileName(copy));
			Assert.Equal("Office", (string)JObject.Parse(File.ReadAllText(copy))["site_name"]);
			Assert.Empty(Directory.GetFiles(SessionFolder, "*.sesh"));
		}

		[Fact]
		public void ASessionThatCannotBeCopiedStaysCached()
		{
			Directory.CreateDirectory(_root);
			var blocked = Path.Combine(_root, "not-a-folder");
			File.WriteAllText(blocked, "");
			var cache = CacheOverStorage(blocked);
			CacheOneSession(cache);

			Assert.False(PostProcessService.ProcessACrashAsync(cache, "crash-9", CancellationToken.None).Result);

			Assert.Single(Directory.GetFiles(SessionFolder, "*.sesh"));
		}
	}
}
