/*
 * An MEF-exported user control for the waterfall graph region. It imports a TonicSettingsViewModel
 * into the field SweepSettingsViewModel and exposes a copy-to-clipboard command.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for WaterfallGraphRegionView.xaml
    /// </summary>
    [Export]
    public partial class WaterfallGraphRegionView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// View model for Sweep Device Settings
        /// </summary>
        [Import]
        TonicSettingsViewModel SweepSettingsViewModel;

        public WaterfallGraphRegionView()
        {
            // InitializeComponent loads the XAML content. MEF sets the imported field only after
            // construction, so it is still null here.
            InitializeComponent();
        }

        private DelegateCommand itsCopyToClipboardCommand;
        public DelegateCommand ItsCopyToClipboardCommand
        {
            get { return itsCopyToClipboardCommand; }
            // The protected setter lets this class or a subclass assign the command; the getter
            // returns null until then.
            protected set { itsCopyToClipboardCommand = value; }
        }
    }
}
