/*
 * Abstract base for sweep device managers. It holds a static session id counter shared by every
 * subclass and instance, and a separate lock object for each instance.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.WiSpyDevices;
using RalnoVan.WiSpy.Config;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Security;
using RalnoVan.Infrastructure.Utilities;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Tools;
using RalnoVan.Model.Interface;
using RalnoVan.Model.Factory;


namespace RalnoVan.SweepDeviceBase
{
    public abstract class SweepDeviceManagerBase
    {
        // shared amongst all sessions created by device managers
        protected static int _sessionIdCount;

        /// <summary>
        /// This lock belongs to one instance, unlike the static counter, so locking on it orders
        /// work within one manager only.
        /// </summary>
        private readonly object _itsDeviceLocker;
    }
}
