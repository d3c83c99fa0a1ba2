/*
 * Declares the contract for registering a WPF Window with an interop service.
 */
using System.Windows;

namespace RalnoVan.License.Windows.Interfaces
{
    public interface IWindowInteropService
    {
        void RegisterWindow(Window window);
    }
}
