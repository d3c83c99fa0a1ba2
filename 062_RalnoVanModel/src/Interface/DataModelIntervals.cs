using System;
using RalnoVan.SweepDeviceBase.Models;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// The names the sweep-device window (070 SweepDeviceDataWindow) reads a data model's two sessions
    /// by, computed from <see cref="IDataModel"/> (extension members, so every implementer has them).
    /// The window keeps the active session's sweeps as its full-spectrum sweeps and the inactive
    /// session's as its timestamp-only sweeps (see AbstractDataWindow).
    /// </summary>
    public static class DataModelIntervals
    {
        extension(IDataModel dataModel)
        {
            /// <summary>The interval of full sweeps (timing and spectral data): the active session.</summary>
            public ISessionInfo TimingAndSpectralDataInterval => dataModel.ItsActiveSession;

            /// <summary>The interval of timestamp-only sweeps: the inactive session.</summary>
            public ISessionInfo TimingDataInterval => dataModel.ItsInactiveSession;

            /// <summary>
            /// When the full sweeps' interval starts (its first sweep); DateTime.MinValue while there
            /// is none or its start is not known, so nothing is held back by it.
            /// </summary>
            public DateTime StartTime
            {
                get
                {
                    if (SweepDeviceSessionInfo.IsNullOrDefault(dataModel.ItsActiveSession))
                    {
                        return DateTime.MinValue;
                    }

                    DateTime start = dataModel.GetSessionTailTime(dataModel.ItsActiveSession);
                    return start == DateTime.MaxValue ? DateTime.MinValue : start;
                }
            }
        }
    }
}
