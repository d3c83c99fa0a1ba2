/*
 * Tracks internet connectivity: StartAsync takes a frequency and an optional URL, Stop halts the
 * tracking, the current status is readable as a property, and changes are announced through an
 * event carrying the new InternetConnectionStatus.
 */
using System;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Models;


namespace RalnoVan.Infrastructure.Interfaces
{
    public interface INetworkConnectionService
    {
       [Obsolete("This doesn't fit in this interface. Will be removed in a future version.")]
       bool IsInternetConnectionAvailable();

       InternetConnectionStatus ItsInternetConnectStatus { get; }

       void StartAsync(TimeSpan frequency, string url = null);

       void Stop();

       event EventHandler<SingleEventArgs<InternetConnectionStatus>> InternetConnectionStatusChangedEvent;
    }
}
