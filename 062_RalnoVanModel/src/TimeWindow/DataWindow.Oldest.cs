using System;
using Ninject;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;

namespace RalnoVan.Model.TimeWindow
{
    /// <summary>
    /// The oldest generation's names for the window (026's oldest views and playback controls read
    /// the one window by DataWindow.Instance): Instance is the window the program's kernel gives,
    /// as the player's commands take it; the My* names are its head, tail, span and count; MoveHead
    /// and SetTimeSpan move the window as UpdateTimes does; TimeSpanAlteredEvent reports the span
    /// of each DataWindowAlteredEvent. AutoMode is the views' flag for a window that sizes itself
    /// (while it is set they offer no span changes).
    /// </summary>
    public partial class DataWindow
    {
        private RegisteredEventHandler<TimeSpanAlteredEventArgs> _timeSpanAlteredEvent;

        public static DataWindow Instance
        {
            get { return DependencyInjection.Instance.ItsKernel.Get<DataWindow>(); }
        }

        public bool AutoMode { get; set; }

        public int MyDataCount
        {
            get { return ItsDataCount; }
        }

        public DateTime MyHeadTime
        {
            get { return ItsHeadTime; }
        }

        public DateTime MyTailTime
        {
            get { return ItsTailTime; }
        }

        public TimeSpan MyTimeSpan
        {
            get { return ItsTimeSpan; }
        }

        public RegisteredEventHandler<TimeSpanAlteredEventArgs> TimeSpanAlteredEvent
        {
            get
            {
                lock (DataWindowAlteredEvent)
                {
                    if (_timeSpanAlteredEvent == null)
                    {
                        _timeSpanAlteredEvent = new RegisteredEventHandler<TimeSpanAlteredEventArgs>();
                        DataWindowAlteredEvent.ItsEvent += (sender, e) => _timeSpanAlteredEvent.Raise(sender, new TimeSpanAlteredEventArgs(e.ItsTimeSpan));
                    }
                    return _timeSpanAlteredEvent;
                }
            }
            // The oldest Wi-Fi manager's += hands the same event back (DataWindowOldWifiNames).
            set { }
        }

        public void MoveHead(DateTime headTime)
        {
            UpdateTimes(headTime, ItsTimeSpan);
        }

        public void SetTimeSpan(TimeSpan span)
        {
            UpdateTimes(ItsHeadTime, span);
        }
    }
}
