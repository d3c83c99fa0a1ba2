using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// Exported through MEF and injected into WiSpyStatusView as its DataContext.
    /// </summary>
    [Export]
    public class WiSpyStatusViewModel : NotificationObject
    {
        // 'itsEventAggregator' is used in MEF for construction
        private readonly IEventAggregator itsEventAggregator;
        // 'itsLocalizer' is used in MEF for construction
        private readonly ILocalizer itsLocalizer;
        private string m_ItsTitle;
        public string ItsTitle
        {
            get { return m_ItsTitle; }
            // Plain setter with no change notification; a binding updates only when it is re-read.
            set { m_ItsTitle = value; }
        }

        private bool m_ItsHasWiSpyFlag;
        public bool ItsHasWiSpyFlag
        {
            get { return m_ItsHasWiSpyFlag; }
            // Shows whether a spectrum analyzer is present. Setting it raises a change notification, so
            // bound UI updates automatically.
            set { m_ItsHasWiSpyFlag = value; RaisePropertyChanged("ItsHasWiSpyFlag"); }
        }
    }
}
