/*
 * WPF user control exported to MEF that imports its HelpOverlayViewModel and is notified once its
 * imports are set.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Winssider.ViewModels;

namespace RalnoVan.Winssider.Views
{
    [Export]
    public partial class HelpOverlayView : UserControl, IPartImportsSatisfiedNotification
	{
	    #region Imports

        [Import]
        private HelpOverlayViewModel _helpOverlayViewModel;

        #endregion
	}
}
