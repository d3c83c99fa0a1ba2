using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RalnoVan.inSSIDer.Common.Network;

namespace RalnoVan.inSSIDer.Common.Extensions
{
    /// <summary>
    /// A part the extension manager loads: it brings a view for the main window and a menu for its
    /// menu bar.
    /// </summary>
    public interface IExtension
    {
        IWidget MyWidget { get; }
        IWidget MyMenu { get; }

        /// <summary>
        /// Called once every part is composed and the main window is built.
        /// </summary>
        void GetReady();
    }

    /// <summary>
    /// An extension that narrows the access point list the network controller hands on.
    /// </summary>
    public interface INetworkDataConsumerExtension
    {
        /// <summary>
        /// Raised when the extension would now let other access points through.
        /// </summary>
        event EventHandler FilterUpdateEvent;

        /// <summary>
        /// Returns the access points of <paramref name="current"/> this extension lets through;
        /// <paramref name="all"/> is every access point of the scan.
        /// </summary>
        List<IAccessPoint> Consume(ReadOnlyCollection<IAccessPoint> all, List<IAccessPoint> current);
    }

    /// <summary>
    /// The metadata an extension exports with: its name and the version of the extension contract
    /// it was built for (e.g. "1.0").
    /// </summary>
    public interface IInssiderExtensionMetadata
    {
        string Name { get; }
        string Version { get; }
    }

    /// <summary>
    /// Marks a class whose imports the extension manager fills.
    /// </summary>
    public interface IExtensionConsumer
    {
    }

    /// <summary>
    /// A view or menu an extension hands to the main window, which shows it as a toolkit widget.
    /// </summary>
    public interface IWidget
    {
        string Name { get; }
    }
}
