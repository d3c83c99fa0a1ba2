/*
 * Shows the sign-in window through a MEF-based bootstrapper that loads no modules and restores no
 * shell. The constructor stores the authentication service, user and trial-ended flag, and opens a
 * log file when command-line logging is on. During container setup the event aggregator is
 * registered before the base call. Then come the API key and environment strings, the AuthWindow
 * registered as the custom shell, and the user and authentication service exports. On exit the log
 * listener, if one was opened, is flushed and closed.
 */
using RalnoVan.InssiderPro.Properties;
using RalnoVan.InssiderPro.Services;
using RalnoVan.InssiderPro.Views;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.CommandLine;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Windows;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// AuthenticationBootstrapper performs the Authentication view and viewmodel injection and initiates the Microsoft Prism CompositeFramework.
    /// </summary>
    public class AuthenticationBootstrapper : Bootstrapper
    {
        private readonly AuthenticationService<User> authenticationService;
        private readonly User user;
        /// <summary>
        /// Set only when logging is enabled; it stays null otherwise, and the exit handler checks
        /// for that.
        /// </summary>
        private TraceListener traceListener;
        /// <summary>
        /// Passed to the window's view model when the window is composed; it defaults to false when
        /// not given.
        /// </summary>
        private bool trialEnded;

        public AuthenticationBootstrapper(AuthenticationService<User> authenticationService, User user, bool trialEnded = false)
        {
            this.authenticationService = authenticationService;
            this.user = user;
            this.trialEnded = trialEnded;
            // Logging starts in the constructor, so it is already on before Run begins building
            // the catalog and container.
            HandleLogging();
        }

        protected override void ConfigureAggregateCatalog()
        {
            // The catalog gets this assembly, the assembly holding User and the one holding
            // QaService, so exports from all three can be composed.
            base.AggregateCatalog.AddAssemblyOnce(Assembly.GetExecutingAssembly());
            base.AggregateCatalog.AddAssemblyOnce(typeof(User).Assembly);
            base.AggregateCatalog.AddAssemblyOnce(typeof(QaService).Assembly);

            base.ConfigureAggregateCatalog();
        }

        /// <summary>
        /// Overrides the base ConfigureContainer to register additional variables used throughout the program
        /// </summary>
        protected override void ConfigureContainer()
        {
            // Only the aggregator goes in before the base call: its BootDependencies takes it from the container.
            AttributedModelServices.ComposeExportedValue<IEventAggregator>(base.Container, new EventAggregator());
            base.ConfigureContainer();

            // These run after the base call, when the container exists and AuthWindow can be
            // resolved from it.
            this.ComposeKeys();
            this.ComposeAuthWindow();
            AttributedModelServices.ComposeExportedValue(Container, user);
            AttributedModelServices.ComposeExportedValue(Container, this.authenticationService);
        }

        private void ComposeAuthWindow()
        {
            // The window comes from the container, so its own imports are satisfied before it is
            // exported as the shell.
            AuthWindow sender = base.Container.GetExportedValue<AuthWindow>();
            AttributedModelServices.ComposeExportedValue<ICustomShell>(base.Container, sender);
            // The view model receives the user and trial flag directly, not through the container.
            sender.ViewModel.ItsAuthenticatedUser = this.user;
            sender.ViewModel.ItsTrialEndedFlag = this.trialEnded;
        }

        protected void ComposeKeys()
        {
            // Each value is exported as a string under a contract name, so importers take it by
            // that name.
            AttributedModelServices.ComposeExportedValue<string>(base.Container, "testingWifiScannerApiKey", "YOUR_WIFI_SCANNER_API_KEY");
            // The environment follows the user's paid flag: a paid user gets "prod", any other
            // user gets "proev".
            AttributedModelServices.ComposeExportedValue<string>(base.Container, "testingWifiScannerApiEnv", (this.user.ItsPaidUserFlag ? "prod" : "proev"));

            AttributedModelServices.ComposeExportedValue<string>(base.Container, "testingAnalyticsApiKey", "YOUR_ANALYTICS_API_KEY");
            AttributedModelServices.ComposeExportedValue<string>(base.Container, "testingAnalyticsApiEnv", "PRO-STAGING");
        }

        protected override void RestoreShell()
        {
            // Nothing to do here, since there's no shell!
        }

        /// <summary>
        /// The sign-in window loads no module: the product's bootstrapper brings its modules once the user is let in.
        /// </summary>
        protected override void InitializeModules()
        {
        }

        private void HandleLogging()
        {
            // Without the command-line logging flag the method returns at once and traceListener
            // stays null.
            if (!CommandLineParser<CommandLineOptions>.Parse().ItsEnableLoggingFlag)
                return;

            var timeStart = DateTime.Now;

            // The file sits in the local app data folder and is named from the start time. The
            // invariant culture keeps the digits the same under any locale.
            Trace.Listeners.Add(traceListener = new TextWriterTraceListener(Path.Combine(PathHelpers.CombineWithLocalAppDataPath(string.Empty), string.Format("IpLog{0}.txt", timeStart.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture)))));
            Trace.TraceInformation(CommonStrings.TestToolOpened);
        }

        protected override void Application_ExitEventHandler(object sender, ExitEventArgs e)
        {
            base.Application_ExitEventHandler(sender, e);

            if (traceListener == null)
                return;

            // Flush writes any buffered trace lines before Close releases the file.
            traceListener.Flush();
            traceListener.Close();
        }
    }
}
