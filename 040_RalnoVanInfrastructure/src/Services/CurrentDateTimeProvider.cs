/*
 * Supplies the local clock time through ICurrentDateTimeProvider and exports it to MEF, so
 * importers of that interface receive this implementation.
 */
#region

using System;
using RalnoVan.Infrastructure.Interfaces;
using System.ComponentModel.Composition;

#endregion

namespace RalnoVan.Infrastructure.Services
{
    [Export(typeof(ICurrentDateTimeProvider))]
    public class CurrentDateTimeProvider : ICurrentDateTimeProvider
    {
        public DateTime GetCurrentDateTime() => DateTime.Now;
    }
}
