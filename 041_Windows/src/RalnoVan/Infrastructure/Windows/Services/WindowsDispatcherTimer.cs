/*
 * Exposes WPF's DispatcherTimer through IDispatcherTimer, with each interface member forwarding to
 * the inherited one. NonShared creation gives every importer its own timer, and its Tick fires on
 * the dispatcher thread.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Threading;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Infrastructure.Windows.Services
{
    [Export(typeof(IDispatcherTimer))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WindowsDispatcherTimer : DispatcherTimer, IDispatcherTimer
    {
        TimeSpan IDispatcherTimer.Interval
        {
            get { return Interval; }
            set { Interval = value; }
        }

        event EventHandler IDispatcherTimer.Tick
        {
            add { Tick += value; }
            remove { Tick -= value; }
        }

        void IDispatcherTimer.Start()
        {
            Start();
        }

        void IDispatcherTimer.Stop()
        {
            Stop();
        }
    }
}
