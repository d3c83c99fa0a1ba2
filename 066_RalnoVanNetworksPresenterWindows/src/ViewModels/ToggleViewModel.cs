/*
 * Holds the commands behind a set of toggle buttons, each a DelegateCommand<Button> whose
 * parameter is the pressed Button. The four public commands have private setters, so only this
 * class can assign them, while ItsHasWiSpyFlag can be set from outside. The event aggregator is
 * readonly and can be assigned only in a constructor or initialiser.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Infrastructure;
using RalnoVan.NetworksPresenter.Windows.Helpers;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class ToggleViewModel : NotificationObject
    {
        public bool ItsHasWiSpyFlag { get; set; }
        public DelegateCommand<Button> ItsNetworkAPsCommand
        {
            get;
            private set;
        }
        public DelegateCommand<Button> ItsApDensityCommand
        {
            get;
            private set;
        }
        public DelegateCommand<Button> ItsCurrentTraceCommand
        {
            get;
            private set;
        }
        public DelegateCommand<Button> ItsWiSpyDensityCommand
        {
            get;
            private set;
        }

        private readonly IEventAggregator itsEventAggregator;

        private bool itsHGraphToggledFlag;
        private DelegateCommand<Button> itsHGraphToggledCommand;
        private DelegateCommand<Button> itsOverlapFilterCommand;
        private DelegateCommand<Button> itsSimilarCommand;
        private DelegateCommand<Button> itsSmartFilterCommand;
    }
}
