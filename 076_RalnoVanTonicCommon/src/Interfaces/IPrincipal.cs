using System;
using RalnoVan.Tonic.Common.Models;

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// The signed-in account as the sign-in service reports it.
    /// </summary>
    public interface IPrincipal
    {
        bool IsSubscribed { get; }

        /// <summary>
        /// When the account's subscription or trial ends.
        /// </summary>
        DateTime EndDateTime { get; }

        /// <summary>
        /// The plan the account is on; null when it has none.
        /// </summary>
        SubscriptionPlan ActivePlan { get; }
    }
}
