/*
 * The code-behind of AppStateView.xaml, a user control exported to MEF; it receives its
 * AppStateViewModel by import rather than creating it.
 */
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.ViewModels;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using System.Management;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Brushes = System.Windows.Media.Brushes;
using ListView = System.Windows.Controls.ListView;
using TextBox = System.Windows.Controls.TextBox;
using ToolTip = System.Windows.Controls.ToolTip;
using DataGridCell = System.Windows.Controls.DataGridCell;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using SortDescription = System.ComponentModel.SortDescription;
using RalnoVan.Monolith.Windows.Views;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Tonic.Common.Utilities;
using RalnoVan.Monolith.Windows;

namespace RalnoVan.Monolith.Windows.Views
{
    /// <summary>
    /// Interaction logic for AppStateView.xaml
    /// </summary>
    [Export]
    public partial class AppStateView : UserControl
    {

        #region imports
        /// <summary>
        /// A property import that MEF sets after the constructor runs, so the constructor still
        /// sees null here; it is public with a public setter, so other code can also replace it.
        /// </summary>
        [Import]
        public AppStateViewModel ItsViewModel { get; set; }
        #endregion imports
    }
}
