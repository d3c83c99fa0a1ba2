/*
 * Connects the network table view to the network controller and tells listeners about changes. The
 * constructor composes the imports, takes the table view from the view manager and subscribes to
 * four of its events. Checkbox, visibility and highlight toggles change the network controller or
 * an access point's flags, then refresh the table view and raise PropertyUpdatedEvent.
 * Highlighting remembers the last highlighted access point, so highlighting another one clears it,
 * and each highlight change is reported through AccessPointSelectedEvent. If either import is
 * missing, no events are hooked and Dispose does nothing.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.inSSIDer.Common.Network;
using RalnoVan.Diagnostics;
using RalnoVan.inSSIDer.Common.Views;
using RalnoVan.inSSIDer.Common.Extensions;

namespace RalnoVan.inSSIDer.Controller
{
    /// <summary>
    /// Controls the network table view
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NetworkTableViewController : IDisposable, IViewPropertyUpdater, IExtensionConsumer
    {
        #region Events

        public event EventHandler<DoubleMessagesEventArgs<IAccessPoint, bool>> AccessPointSelectedEvent
        {
            add
            {
                // Each subscription also calls Connect on the registry, and each removal calls
                // Disconnect, so the registry sees add and remove in pairs.
                EventConnectionRegistry.Instance.Connect();
                _accessPointSelectedEvent += value;
            }
            remove
            {
                EventConnectionRegistry.Instance.Disconnect();
                _accessPointSelectedEvent -= value;
            }
        }

        public event EventHandler PropertyUpdatedEvent
        {
            add
            {
                EventConnectionRegistry.Instance.Connect();
                _propertyUpdatedEvent += value;
            }
            remove
            {
                EventConnectionRegistry.Instance.Disconnect();
                _propertyUpdatedEvent -= value;
            }
        }

        /// <summary>
        /// Private backing delegates for the public events, whose custom accessors store their
        /// handlers here.
        /// </summary>
        private event EventHandler<DoubleMessagesEventArgs<IAccessPoint, bool>> _accessPointSelectedEvent;
        private event EventHandler _propertyUpdatedEvent;

        private void InvokeAccessPointSelectedEvent(DoubleMessagesEventArgs<IAccessPoint, bool> args)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            EventHandler<DoubleMessagesEventArgs<IAccessPoint, bool>> handler = _accessPointSelectedEvent;

            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void InvokePropertyChangedEvent()
        {
            EventHandler handler = _propertyUpdatedEvent;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Member Variables

        /// <summary>
        /// With AllowDefault, composition leaves the property null when no export matches, which is
        /// why Initialize and Dispose test both imports for null.
        /// </summary>
        [Import(AllowDefault = true)]
        private INetworkController MyNetworkController { get; set; }
        private INetworkTableView MyTableView { get; set; }
        [Import(AllowDefault = true)]
        private IViewManager MyViewManager { get; set; }
        /// <summary>
        /// The access point set by the last highlight toggle; it becomes null when that same access
        /// point is toggled off.
        /// </summary>
        private IAccessPoint PreviouslySelectedAp { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkTableViewController()
        {
            Initialize();
        }

        #endregion

        public void Dispose()
        {
            // This mirrors the guard in Initialize: when an import is missing, MyTableView was
            // never set and nothing was hooked, so unhooking would dereference null.
            if (MyViewManager == null || MyNetworkController == null)
            {
                return;
            }

            UnHookEvents();
        }

        #region Methods

        /// <summary>
        /// Method to HookupEvents to the controllers/managers/views
        /// </summary>
        private void HookupEvents()
        {
            MyTableView.GraphCheckBoxToggledEvent += NetworkTableViewGraphCheckBoxToggledEvent;
            MyTableView.IndividualGraphVisibilityToggledEvent += NetworkTableViewIndividualGraphVisibilityToggledEvent;
            MyTableView.IndividualGraphHighlightToggledEvent += NetworkTableViewIndividualGraphHighlightToggledEvent;
            MyTableView.AliasEditedEvent += TableViewAliasEditedEvent;
        }

        /// <summary>
        /// Composes the imports and hooks up the table view events
        /// </summary>
        private void Initialize()
        {
            // Compose fills the imported properties, so it must run before they are tested.
            ExtensionManager.Compose(this);
            if (MyViewManager == null || MyNetworkController == null)
            {
                return;
            }

            // The view must be assigned before HookupEvents, which subscribes to its events.
            MyTableView = MyViewManager.NetworkTableView;
            HookupEvents();
        }

        /// <summary>
        /// Network Table View Graph CheckBox toggled event
        /// </summary>
        private void NetworkTableViewGraphCheckBoxToggledEvent(object sender, SingleMessageEventArgs<bool> e)
        {
            MyNetworkController.ToggleAccessPointsVisibility(e.Message);
            NotifyPropertyChanged();
        }

        /// <summary>
        /// Network Table View Invidual graph highlight toggled event
        /// </summary>
        private void NetworkTableViewIndividualGraphHighlightToggledEvent(object sender, SingleMessageEventArgs<IAccessPoint> e)
        {
            var selectedAp = e.Message;
            if (selectedAp == null)
                return;

            // If A is highlighted and B is toggled, B becomes highlighted, A is cleared and B is
            // remembered. Toggling B again clears it and forgets it.
            if (selectedAp.IsHighlight)
            {
                selectedAp.IsHighlight = false;
                PreviouslySelectedAp = null;
            }
            else
            {
                selectedAp.IsHighlight = true;

                if (PreviouslySelectedAp != null)
                    PreviouslySelectedAp.IsHighlight = false;

                PreviouslySelectedAp = selectedAp;
            }

            // The event carries the access point and its new highlight state.
            InvokeAccessPointSelectedEvent(new DoubleMessagesEventArgs<IAccessPoint, bool>(selectedAp, selectedAp.IsHighlight));
            NotifyPropertyChanged();
        }

        /// <summary>
        /// Network Table View Individual Graph visibility toggled event
        /// </summary>
        private void NetworkTableViewIndividualGraphVisibilityToggledEvent(object sender, SingleMessageEventArgs<IAccessPoint> e)
        {
            var ap = e.Message;

            if (ap == null)
                return;

            // Each toggle flips the graph flag, so two toggles restore the original state.
            ap.IsGraph = !ap.IsGraph;

            NotifyPropertyChanged();
        }

        /// <summary>
        /// Notify the table view and listeners of any properties changed
        /// </summary>
        private void NotifyPropertyChanged()
        {
            // The table view is refreshed before outside subscribers are notified.
            MyTableView.HandlePropertyChange();
            InvokePropertyChangedEvent();
        }

        /// <summary>
        /// Alias edited event
        /// </summary>
        private void TableViewAliasEditedEvent(object sender, DoubleMessagesEventArgs<IAccessPoint, string> e)
        {
            // Alias edits only store the new alias and do not call NotifyPropertyChanged.
            e.FirstMessage.MyAlias = e.SecondMessage;
        }

        /// <summary>
        /// Method to UnHook events from the controllers/managers/views
        /// </summary>
        private void UnHookEvents()
        {
            // These must match the subscriptions in HookupEvents one for one.
            MyTableView.GraphCheckBoxToggledEvent -= NetworkTableViewGraphCheckBoxToggledEvent;
            MyTableView.IndividualGraphVisibilityToggledEvent -= NetworkTableViewIndividualGraphVisibilityToggledEvent;
            MyTableView.IndividualGraphHighlightToggledEvent -= NetworkTableViewIndividualGraphHighlightToggledEvent;
            MyTableView.AliasEditedEvent -= TableViewAliasEditedEvent;
        }
        #endregion
    }
}
