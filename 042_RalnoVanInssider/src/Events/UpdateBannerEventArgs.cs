using System;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// An alert and the check the receiver runs to learn whether the alert applies now.
    /// </summary>
    public class UpdateBannerEventArgs : EventArgs
    {
        public Alert ItsAlert { get; private set; }

        public Func<bool> ItsCheck { get; private set; }

        public UpdateBannerEventArgs(Alert alert, Func<bool> check)
        {
            ItsAlert = alert;
            ItsCheck = check;
        }
    }
}
