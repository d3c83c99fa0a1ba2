/*
 * User control exported through MEF that receives an event aggregator and its view model by field
 * import.
 */
using System.Windows.Controls;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiFrontend.ViewModels;

using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.WiFiFrontend.Windows.Views
{
	/// <summary>
    /// Interaction logic for WiFiAppStateView.xaml
	/// </summary>
    [Export]
    public partial class WiFiAppStateView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// MEF sets imported fields after the constructor returns, so both are still null inside
        /// it.
        /// </summary>
        [Import]
        private IEventAggregator _eventAggregator;

        [Import]
        private WiFiAppStateViewModel _viewModel;

	    public WiFiAppStateView()
	    {
	        InitializeComponent();
	    }
	}
}
