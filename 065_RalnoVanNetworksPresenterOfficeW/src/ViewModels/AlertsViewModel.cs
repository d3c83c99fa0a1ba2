/*
 * Builds the alert panel's state. The constructor takes every alert service that MEF supplies,
 * collects each service's alert group into an observable collection wrapped in a view source, and
 * selects the first group. SetAlertGroup puts a fresh view source over the chosen group's alerts
 * and raises change notifications, so bindings pick up the new view. The next and previous
 * commands move the current item of whichever alert view is set when they run.
 */
using RalnoVan.WiFi.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows.Data;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.Models;
using RalnoVan.WiFi.Enums;
using System.Windows.Input;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using Microsoft.Win32;
using RalnoVan.Infrastructure;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    // The alert services the library exports (042 AlertService) and their groups.
    using IAlertService = RalnoVan.Inssider.Interfaces.IAlertService;
    using AlertGroup = RalnoVan.Inssider.Models.AlertGroup;
    [Export]
    public class AlertsViewModel : NotificationObject
    {
        private readonly IEventAggregator itsEventAggregator;
        private readonly INetworkDataProvider itsNetworkDataProvider;
        private GroupType itsGroupType;
        private readonly IEnumerable<IAlertService> itsAlertServices;
        private ObservableCollection<AlertGroup> m_ItsAlertGroups;
        private CollectionViewSource m_ItsAlertGroupsViewSource;
        private AlertGroup m_ItsAlertGroup;
        private CollectionViewSource m_ItsAlertViewSource;
        private ISelectedGroupTypeSynchronizer m_ItsSelectedGroupTypeSynchronizer;
        private ICommand m_ItsSetAlertGookupCommand;
        private ICommand m_ItsMoveNextCommand;
        private ICommand m_ItsMovePrevCommand;

        public CollectionViewSource ItsAlertGroupsViewSource { get; private set; }
        public CollectionViewSource ItsAlertViewSource { get; private set; }
        public AlertGroup ItsAlertGroup { get; private set; }
        public ObservableCollection<AlertGroup> ItsAlertGroupsCollection { get; private set; }
        public GroupType ItsGroupType { get; private set; }
        public ICommand ItsSetAlertGroupCommand { get; private set; }
        public ICommand ItsMoveNextCommand { get; private set; }
        public ICommand ItsMovePrevCommand { get; private set; }

        /// <summary>
        /// One group per alert service, the first one shown; the paging commands step through the shown group's alerts.
        /// </summary>
        [ImportingConstructor]
        public AlertsViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider,
            [ImportMany] IEnumerable<IAlertService> alertServices, ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer)
        {
            itsEventAggregator = eventAggregator;
            itsNetworkDataProvider = networkDataProvider;
            itsAlertServices = alertServices;
            m_ItsSelectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            // The group type is read once from the synchronizer. The field and the public property
            // both get that single value, and this class never refreshes it afterwards.
            ItsGroupType = itsGroupType = selectedGroupTypeSynchronizer.ItsSelectedGroupType;
            // There is one entry per imported service, in enumeration order. With no services the
            // collection is empty.
            ItsAlertGroupsCollection = new ObservableCollection<AlertGroup>(itsAlertServices.Select(service => service.ItsAlertGroup));
            ItsAlertGroupsViewSource = new CollectionViewSource { Source = ItsAlertGroupsCollection };
            ItsSetAlertGroupCommand = new DelegateCommand<AlertGroup>(SetAlertGroup);
            // ItsAlertViewSource is already set by the SetAlertGroup call at the end of the
            // constructor. The null-conditional covers a view source whose Source is null, which
            // has no View, so the move is skipped.
            ItsMoveNextCommand = new DelegateCommand(() => ItsAlertViewSource.View?.MoveCurrentToNext());
            ItsMovePrevCommand = new DelegateCommand(() => ItsAlertViewSource.View?.MoveCurrentToPrevious());
            // FirstOrDefault yields null when no services were imported. SetAlertGroup then builds
            // a view source with no source, and paging does nothing.
            SetAlertGroup(ItsAlertGroupsCollection.FirstOrDefault());
        }

        /// <summary>
        /// Called by the constructor and by ItsSetAlertGroupCommand, which passes its command
        /// parameter as the group. A null group is allowed: ItsAlerts is not read, and the new view
        /// source gets a null Source.
        /// </summary>
        private void SetAlertGroup(AlertGroup alertGroup)
        {
            ItsAlertGroup = alertGroup;
            // A new view source replaces the old one instead of changing the old one's Source. The
            // notifications below are what make bindings switch to it.
            ItsAlertViewSource = new CollectionViewSource { Source = alertGroup?.ItsAlerts };
            RaisePropertyChanged(nameof(ItsAlertGroup));
            RaisePropertyChanged(nameof(ItsAlertViewSource));
        }
    }
}
