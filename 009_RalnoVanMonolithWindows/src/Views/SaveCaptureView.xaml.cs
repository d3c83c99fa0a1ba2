/*
 * Code-behind for a save-capture window that MEF exports. Its view model arrives by [Import], so
 * it is not yet set in the constructor and can be used once OnImportsSatisfied has run.
 */
using RalnoVan.Capture.Pcap.Enum;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Infrastructure.Exceptions;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Monolith.Windows.Views;
using RalnoVan.WiFiAnalytics.Models;
using Magpie.Client;
using Magpie.Client.Shared;
using Magpie.Client.Shared.Constants;
using Magpie.Client.Shared.Converters;
using Magpie.Client.Shared.Models;
using RalnoVan.Tonic.Common.ACL;
using RalnoVan.Tonic.Common.Enums;
using System.Windows;
using RalnoVan.Monolith.Services;
using RalnoVan.Provisioning.ModeManagement;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Tonic.Common.Messages;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.Tonic.Common.Extensions;
using static RalnoVan.Tonic.Common.Constants.TonicConstants.Captures;
using RalnoVan.Inssider.Activation;

namespace RalnoVan.Monolith.Windows.Views
{
    /// <summary>
    /// Interaction logic for SaveCaptureView.xaml
    /// </summary>
    [Export]
    public partial class SaveCaptureView : Window, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Readonly, so the mode is fixed when the window is built; a different mode needs a new
        /// window.
        /// </summary>
        private readonly int _viewMode;

        /// <summary>
        /// Without a NonShared policy this is the same SaveCaptureViewModel instance the UI
        /// composer imports, so both see one state.
        /// </summary>
        [Import]
        private SaveCaptureViewModel _viewModel;
    }
}
