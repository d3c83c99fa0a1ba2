/*
 * Base for loggers that attach one TraceListener to the process-wide Trace.Listeners collection.
 * Subclasses supply the listener and register it. EnableTraceWriting creates the listener at most
 * once, and Dispose removes and disposes it.
 */
using System;
using System.Diagnostics;

namespace RalnoVan.Infrastructure.Services;

public abstract class LoggerHandler : IDisposable
{
    protected TraceListener _traceListener;
    public string ItsLogFilename { get; private set; }
    private bool itsDisposed = false;
    
    protected LoggerHandler(string logFilename)
    {
        ItsLogFilename = logFilename;
    }

    public void EnableTraceWriting()
    {
        // A repeated call keeps the existing listener, so it is never registered twice.
        if (_traceListener != null)
        {
            return;
        }
        _traceListener = GetDefaultTraceListener();
        AddListener(_traceListener);
    }

    protected abstract void AddListener(TraceListener traceListener);
    protected abstract TraceListener GetDefaultTraceListener();
    
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool isDisposing)
    {
        if (itsDisposed)
        {
            return;
        }
        
        // Listener cleanup runs only from the public Dispose. With no listener, this returns
        // before the disposed flag is set.
        if (isDisposing)
        {
            if (_traceListener == null)
            {
                return;
            }
            Trace.Listeners.Remove(_traceListener);
            _traceListener.Dispose();
        }

        itsDisposed = true;
    }
}
