using System;
using System.Collections.Concurrent;
using System.Threading;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using Xunit;

namespace RalnoVan.Tests.Infrastructure
{
	/// <summary>
	/// The connection service the Mac bootstrapper composes (040 NetworkConnectionService) over a checker
	/// the test answers: a repeated check reports only changes of status.
	/// </summary>
	public class NetworkConnectionServiceTests
	{
		[Fact]
		public void RepeatedChecksReportOnlyChangesOfStatus()
		{
			var checker = new FedChecker { Connected = true };
			var service = new NetworkConnectionService(checker);
			var reported = new BlockingCollection<InternetConnectionStatus>();
			service.InternetConnectionStatusChangedEvent += (s, e) => reported.Add(e.ItsValue);

			Assert.Equal(InternetConnectionStatus.Unknown, service.ItsInternetConnectStatus);
			service.StartAsync(TimeSpan.FromMilliseconds(10), "127.0.0.1");
			Assert.True(reported.TryTake(out var first, 5000));
			Assert.True(SpinWait.SpinUntil(() => checker.Checks >= 4, 5000));
			checker.Connected = false;
			Assert.True(reported.TryTake(out var second, 5000));
			service.Stop();

			Assert.Equal(InternetConnectionStatus.Connected, first);
			Assert.Equal(InternetConnectionStatus.Disconnected, second);
			Assert.Equal(InternetConnectionStatus.Disconnected, service.ItsInternetConnectStatus);
			Assert.False(service.IsInternetConnectionAvailable());
			Assert.Equal("127.0.0.1", checker.LastUrl);
			Thread.Sleep(50);
			Assert.Equal(0, reported.Count);
		}

		private sealed class FedChecker : IInternetConnectionChecker
		{
			private int _checks;
			public volatile bool Connected;
			public string LastUrl;
			public int Checks { get { return _checks; } }

			public bool IsConnected(string url = null)
			{
				if (url != null)
				{
					LastUrl = url;
				}
				Interlocked.Increment(ref _checks);
				return Connected;
			}
		}
	}
}
