/*
 * Code-behind for a MEF-exported user control whose view model arrives by property import.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    [Export]
    public partial class WiSpyStatusView : UserControl, IComponentConnector
    {
        /// <summary>
        /// MEF calls this write-only setter with the exported view model while it composes the
        /// view.
        /// </summary>
        [Import]
        internal WiSpyStatusViewModel ViewModel
        {
            set
            {
            }
        }
    }
}
