using System;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// The alert that has just been raised. <see cref="AlertTriggeredEvent"/> carries its type.
    /// </summary>
    public class AlertTriggeredArgs : EventArgs
    {
        public AlertTriggeredArgs(Alert alert)
        {
            ItsAlert = alert;
        }

        public Alert ItsAlert { get; }

        public static implicit operator AlertType(AlertTriggeredArgs args)
        {
            return args.ItsAlert.ItsAlertType;
        }
    }
}
