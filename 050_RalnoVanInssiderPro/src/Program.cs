using System;
using Velopack;

namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// Custom entry point, so that Velopack's install and update hooks run, and can exit, before
    /// the App is created.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// This entry point is called when the application is run. Velopack may
        /// execute this program with special flags, in which case Run() will perform the
        /// task and exit immediately.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Velopack comes first here, as in that case we don't want to
            // do any unnecessary WPF initialization.
            VelopackApp.Build().Run();

            // Manually initialize App class, otherwise resources won't load
            var wpf = new App();
            wpf.InitializeComponent();

            // Run program as usual
            wpf.Run();
        }
    }
}
