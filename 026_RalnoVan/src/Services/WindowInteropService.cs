/*
 * Makes the process's main window the owner of a WPF window, when one exists, then enables
 * keyboard input for that window as modeless under Windows Forms interop.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using RalnoVan.License.Windows.Interfaces;

namespace RalnoVan.Services
{
    [Export(typeof(IWindowInteropService))]
    public class WindowInteropService : IWindowInteropService
    {
        public void RegisterWindow(Window window)
        {
            IntPtr mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            // A zero handle means the process has no main window, so the owner stays unset.
            if (mainWindowHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(window).Owner = mainWindowHandle;
            }
            ElementHost.EnableModelessKeyboardInterop(window);
        }
    }
}
