using System;
using System.Threading;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Infrastructure.Services
{
    /// <summary>
    /// Tells whether the internet can be reached, through an <see cref="IInternetConnectionChecker"/>
    /// (the static checker when none is given), and keeps the last known status while StartAsync runs.
    /// </summary>
    public class NetworkConnectionService : INetworkConnectionService
    {
        private readonly IInternetConnectionChecker _checker;
        private Timer _timer;
        private InternetConnectionStatus _status = InternetConnectionStatus.Unknown;

        public NetworkConnectionService(IInternetConnectionChecker checker = null)
        {
            _checker = checker ?? new InternetConnectionCheckerAdapter();
        }

        public event EventHandler<SingleEventArgs<InternetConnectionStatus>> InternetConnectionStatusChangedEvent;

        public InternetConnectionStatus ItsInternetConnectStatus
        {
            get { return _status; }
        }

        public bool IsInternetConnectionAvailable()
        {
            return _checker.IsConnected();
        }

        public void StartAsync(TimeSpan frequency, string url = null)
        {
            Stop();
            _timer = new Timer(_ => Check(url), null, TimeSpan.Zero, frequency);
        }

        public void Stop()
        {
            Timer timer = Interlocked.Exchange(ref _timer, null);
            timer?.Dispose();
        }

        private void Check(string url)
        {
            InternetConnectionStatus status = _checker.IsConnected(url) ? InternetConnectionStatus.Connected : InternetConnectionStatus.Disconnected;
            if (status == _status)
            {
                return;
            }

            _status = status;
            InternetConnectionStatusChangedEvent?.Invoke(this, new SingleEventArgs<InternetConnectionStatus>(status));
        }
    }
}
