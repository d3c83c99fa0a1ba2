/*
 * Declares a contract, exported through MEF for every implementing type, for objects that signal a
 * property update and an access-point selection carrying the access point and a flag.
 */
using System;
using System.ComponentModel.Composition;

using RalnoVan.inSSIDer.Common;
using RalnoVan.inSSIDer.Common.Widgets;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.inSSIDer.Common.Geo;

namespace RalnoVan.inSSIDer.Controller
{
    [InheritedExport(typeof(IViewPropertyUpdater))]
    public interface IViewPropertyUpdater
    {
        event EventHandler PropertyUpdatedEvent;
        event EventHandler<DoubleMessagesEventArgs<IAccessPoint, bool>> AccessPointSelectedEvent;
    }
}
