/*
 * Carries a trial status value as event data, held in one field and read or replaced through its
 * property.
 */
using System;

namespace wyDay.TurboActivate
{
    public class StatusArgs : EventArgs
    {
        private TA_TrialStatus status;

        public TA_TrialStatus Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
