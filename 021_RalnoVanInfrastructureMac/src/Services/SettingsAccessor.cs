/*
 * Part of a settings accessor, exported through MEF as IAppSettingsAccessor and disposable,
 * holding a static lock object and an event aggregator.
 */
#region Using Directives
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using Newtonsoft.Json;
#endregion

namespace RalnoVan.Infrastructure.Mac.Services
{
    [Export(typeof(IAppSettingsAccessor))]
    public partial class SettingsAccessor : IAppSettingsAccessor, IDisposable
    {
        private static readonly object _syncLock;

		private IEventAggregator _eventAggregator;
    }
}
