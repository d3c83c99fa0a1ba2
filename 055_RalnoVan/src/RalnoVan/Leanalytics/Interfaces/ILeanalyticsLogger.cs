/*
 * Disposable logger contract exposing its session and recording exceptions.
 */
using System;

namespace RalnoVan.Leanalytics.Interfaces
{
    public interface ILeanalyticsLogger : IDisposable
    {
        ISession ItsSession { get; }

        void LogException(Exception exception);
    }
}
