using System.ComponentModel.Composition;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Infrastructure;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Views;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// Exported through MEF and injected as the DataContext of EditAliasView.
    /// </summary>
    [Export]
    public class EditAliasViewModel : NotificationObject
    {
        // 'itsEventAggregator' is used in MEF for construction
        private readonly IEventAggregator itsEventAggregator;
        private readonly INetworkDataProvider itsNetworkDataProvider;
        private GroupType itsGroupType;
        private ISelectedGroupTypeSynchronizer itsSelectedGroupTypeSynchronizer;
        /// <summary>
        /// Public command for editing an alias; it is a separate auto-property, not the m_ field
        /// below.
        /// </summary>
        public ICommand ItsEditAliasCommand { get; private set; }
        private ICommand m_ItsEditAliasCommand;
        /// <summary>
        /// Has a public setter and is independent of the private itsGroupType field.
        /// </summary>
        public GroupType ItsSelectedGroupType { get; set; }

        /// <summary>
        /// The alias window's view model (one MEF instance) that the command opens over the selected radio.
        /// </summary>
        private readonly AliasWindowViewModel itsAliasWindowViewModel;

        [ImportingConstructor]
        public EditAliasViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider,
            ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, AliasWindowViewModel aliasWindowViewModel)
        {
            itsEventAggregator = eventAggregator;
            itsNetworkDataProvider = networkDataProvider;
            itsSelectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            itsAliasWindowViewModel = aliasWindowViewModel;
            m_ItsEditAliasCommand = new DelegateCommand(EditAlias);
            ItsEditAliasCommand = m_ItsEditAliasCommand;
        }

        /// <summary>
        /// Aliases name radios, so the alias is edited only while networks are grouped by radio (as the older
        /// Wi-Fi table allows it) and a member of the selected group is chosen: the alias window opens over it.
        /// </summary>
        private void EditAlias()
        {
            IAccessPoint member = itsNetworkDataProvider.ItsSelectedGroupMember;
            ItsSelectedGroupType = itsGroupType = itsSelectedGroupTypeSynchronizer.ItsSelectedGroupType;
            if (member == null || itsGroupType != GroupType.Radio)
            {
                return;
            }

            itsAliasWindowViewModel.ItsBssid = member.ItsBssid;
            itsAliasWindowViewModel.ItsCurrentAlias = member.ItsAlias;
            ShowAliasWindow();
        }

        private void ShowAliasWindow()
        {
            new AliasWindow { DataContext = itsAliasWindowViewModel }.ShowDialog();
        }
    }
}
