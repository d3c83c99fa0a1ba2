using System;
using System.Collections.Generic;
using RalnoVan.Controller;
using RalnoVan.Model.Interface;

namespace RalnoVan.SweepDeviceBase.Events
{
    /// <summary>
    /// The sweeps a sweep-device window added in one step, the sweeps it holds for the interval now
    /// (the timing sweeps), and the session (interval) they belong to. The sweep-data handlers take
    /// it as their data-window argument: the added sweeps, no removed ones, and the session.
    /// </summary>
    public class SweepDeviceAlteredEventArgs : EventArgs
    {
        public SweepDeviceAlteredEventArgs(List<IDataElement> newSweeps, List<IDataElement> timingSweeps, ISessionInfo sessionInfo)
        {
            ItsNewSweeps = newSweeps;
            ItsTimingSweeps = timingSweeps;
            ItsSessionInfo = sessionInfo;
        }

        public List<IDataElement> ItsNewSweeps { get; }

        public List<IDataElement> ItsTimingSweeps { get; }

        public ISessionInfo ItsSessionInfo { get; }

        public static implicit operator DataWindowDataEventArgs<IDataElement>(SweepDeviceAlteredEventArgs args)
        {
            return args == null ? null : new DataWindowDataEventArgs<IDataElement>(args.ItsNewSweeps, null, args.ItsSessionInfo);
        }
    }
}
