using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using AuthServer = RalnoVan.Provisioning.Services.AuthServer;
using RalnoVan.Provisioning.Windows.Services;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The bottom notification (049 BottomNotificationViewModel) as MEF composes it: notices the web
	/// service sends are shown one at a time, a [text](link) message splits into its parts, and the
	/// restart prompts wait in the cache file until dismissed; the notices reach it from the web service
	/// through the main screen's message receiver (067 UserMessageReceiver).
	/// </summary>
	public class BottomNotificationTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "wpfa-toasts-" + Guid.NewGuid().ToString("N"));
		private readonly string oldFolder = Environment.CurrentDirectory;
		private readonly IEventAggregator events = new EventAggregator();
		private readonly MemorySettings settings = new MemorySettings();

		public BottomNotificationTests()
		{
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = oldFolder;
			Directory.Delete(folder, true);
		}

		private BottomNotificationViewModel Compose()
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(BottomNotificationViewModel)));
			container.ComposeExportedValue(events);
			container.ComposeExportedValue<IAppSettingsAccessor>(settings);
			container.ComposeExportedValue<ITokenRepository>(new Tokens());
			return (BottomNotificationViewModel)container.GetExportedValue<IBottomNotificationViewModel>();
		}

		private static WebToastResponse Notices(params Toast[] toasts)
		{
			return new WebToastResponse { Toasts = new List<Toast>(toasts) };
		}

		[Fact]
		public void AMessageWithALinkIsShownInItsPartsAndTheNextWaitsForTheDismiss()
		{
			var notification = Compose();

			events.GetEvent<ToastReceivedEvent>().Publish(Notices(
				new Toast { Type = "message", Message = "See [the guide](guide.example) now." },
				new Toast { Type = "message", Message = "Plain news" }));

			Assert.Equal("See ", notification.ItsMessage);
			Assert.Equal("the guide", notification.ItsHyperlinkMessage);
			Assert.Equal("guide.example", notification.ItsHyperlink);
			Assert.Equal(" now.", notification.ItsTrailingMessage);

			// Dismissing drops the whole queue, the waiting notice included.
			notification.ItsDismissToastCommand.Execute(null);
			Assert.Null(notification.ItsMessage);
			Assert.Equal(true, settings["toastReleased"]);
		}

		[Fact]
		public void ARestartPromptIsKeptInTheCacheFileAndShownAgainByTheNextStart()
		{
			var first = Compose();
			events.GetEvent<ToastReceivedEvent>().Publish(Notices(
				new Toast { Type = "message", Message = "Shown now" }, new Toast { Type = "toast", Message = "Update ready" }));
			Assert.Equal("Shown now", first.ItsMessage);
			Assert.True(File.Exists(Path.Combine(folder, "inssiderToasts.json")));

			var next = Compose();

			Assert.Equal("Update ready", next.ItsMessage);
			Assert.Equal(string.Empty, next.ItsHyperlink);
		}

		[Fact]
		public void TheNoticesTheWebServiceHoldsForTheUserAreShownByTheBottomNotification()
		{
			var notification = Compose();
			using (var server = new NoticeServer("{\"Toasts\":[{\"Type\":\"message\",\"Message\":\"Welcome back\"}]}"))
			using (var container = new CompositionContainer(new TypeCatalog(typeof(UserMessageReceiver))))
			{
				container.ComposeExportedValue(events);
				container.ComposeExportedValue(new AuthenticationService<User>(new Tokens(), new AuthServer(server.BaseUrl + "auth/login", new byte[0], server.BaseUrl)));
				container.ComposeExportedValue(new User());
				Assert.True(container.GetExportedValue<UserMessageReceiver>().StartAsync().Wait(TimeSpan.FromMinutes(1)));

				Assert.Equal("/messages", server.RequestPath);
			}

			Assert.Equal("Welcome back", notification.ItsMessage);
		}

		/// <summary>The web service on this machine: answers each request with the notices it was given.</summary>
		private sealed class NoticeServer : IDisposable
		{
			private readonly HttpListener listener = new HttpListener();

			public NoticeServer(string notices)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
				probe.Stop();
				listener.Prefixes.Add(BaseUrl);
				listener.Start();
				new Thread(() =>
				{
					try
					{
						var context = listener.GetContext();
						RequestPath = context.Request.Url.AbsolutePath;
						var body = Encoding.UTF8.GetBytes(notices);
						context.Response.ContentType = "application/json";
						context.Response.OutputStream.Write(body, 0, body.Length);
						context.Response.Close();
					}
					catch (HttpListenerException)
					{
					}
				}) { IsBackground = true }.Start();
			}

			public string BaseUrl { get; }

			public string RequestPath { get; private set; }

			public void Dispose()
			{
				listener.Close();
			}
		}

		private sealed class Tokens : ITokenRepository
		{
			public void SaveToken(string token)
			{
			}

			public string ReadToken()
			{
				return null;
			}

			public void DeleteToken()
			{
			}
		}

		private sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key)
			{
				return TryGetValue(key, out var value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				this[key] = value;
			}
		}
	}
}
