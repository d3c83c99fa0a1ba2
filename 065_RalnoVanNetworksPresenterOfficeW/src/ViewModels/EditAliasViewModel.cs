using System.ComponentModel.Composition;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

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
    }
}
