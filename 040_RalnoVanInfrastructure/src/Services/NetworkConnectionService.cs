using System;
using System.Threading;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Infrastructure.Services
{
    /// <summary>
    /// Tells whether the internet can be reached, through the given checker (the shared
    /// InternetConnectionChecker when none is given); StartAsync repeats the check on a timer.
    /// </summary>
    public class NetworkConnectionService : INetworkConnectionService, LicenseModule.Interfaces.INetworkConnectionService
    {
        private static readonly Lazy<NetworkConnectionService> _instance = new Lazy<NetworkConnectionService>(() => new NetworkConnectionService());
        private readonly IInternetConnectionChecker _checker;
        private Timer _timer;

        public static NetworkConnectionService Instance
        {
            get { return _instance.Value; }
        }

        public InternetConnectionStatus ItsInternetConnectStatus { get; private set; }

        public event EventHandler<SingleEventArgs<InternetConnectionStatus>> InternetConnectionStatusChangedEvent;

        public NetworkConnectionService(IInternetConnectionChecker checker = null)
        {
            _checker = checker;
            ItsInternetConnectStatus = InternetConnectionStatus.Unknown;
        }

        public bool IsInternetConnectionAvailable()
        {
            return IsConnected(null);
        }

        public void StartAsync(TimeSpan frequency, string url = null)
        {
            Stop();
            _timer = new Timer(_ => Check(url), null, TimeSpan.Zero, frequency);
        }

        public void Stop()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private bool IsConnected(string url)
        {
            return _checker != null ? _checker.IsConnected(url) : InternetConnectionChecker.IsConnected(url);
        }

        private void Check(string url)
        {
            var status = IsConnected(url) ? InternetConnectionStatus.Connected : InternetConnectionStatus.Disconnected;
            if (status == ItsInternetConnectStatus)
            {
                return;
            }
            ItsInternetConnectStatus = status;
            InternetConnectionStatusChangedEvent?.Invoke(this, new SingleEventArgs<InternetConnectionStatus>(status));
        }
    }
}
