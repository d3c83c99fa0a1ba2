using System.Windows;
using RalnoVan.Winssider.Services;

namespace RalnoVan.Winssider
{
    /// <summary>
    /// The program: its bootstrapper composes the parts, the licence service and the shell.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new WinssiderBootstrapper().Run();
        }
    }
}
