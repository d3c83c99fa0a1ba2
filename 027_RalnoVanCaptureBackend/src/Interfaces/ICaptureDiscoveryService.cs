/*
 * Disposable service exposing detected capture devices as an observable sequence.
 */
namespace RalnoVan.Capture.Backend.Interfaces
{
    using System;

    public interface ICaptureDiscoveryService : IDisposable
    {
        IObservable<ICaptureDevice> DetectContinuous();
    }
}
