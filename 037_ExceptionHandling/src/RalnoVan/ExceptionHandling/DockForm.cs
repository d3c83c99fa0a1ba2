using System.Windows;
using System.Windows.Interop;

namespace RalnoVan.ExceptionHandling
{
    /// <summary>
    /// Docks a WPF window onto the program's Windows Forms window, so that a dialog opens centred
    /// over it and stays in front of it.
    /// </summary>
    public static class DockForm
    {
        public static void DockIntoWizardWindow(Window window)
        {
            System.Windows.Forms.Form owner = System.Windows.Forms.Form.ActiveForm;
            if (owner == null)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return;
            }

            new WindowInteropHelper(window).Owner = owner.Handle;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
