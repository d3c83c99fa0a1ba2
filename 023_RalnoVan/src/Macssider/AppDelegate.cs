/*
 * Starts the Mac app and wires it through MEF. Main loads the software updater before AppKit takes
 * over. The delegate builds a MacssiderBootStrapper and, during launch, has it fill its imports.
 * That pulls in the module definition, whose import hook composes the UI before the base hook
 * runs.
 */
using System;
using AppKit;
using Foundation;
using RalnoVan.Inssider.Mac.Services;
using System.ComponentModel.Composition;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;


namespace Macssider
{
	public class MainClass
	{
		static void Main (string[] args)
		{
            SoftwareUpdater.Load();


			// NSApplication.Init must come before NSApplication.Main, which runs the event loop.
			NSApplication.Init();
		    NSApplication.Main(args);
		}
	}

    [Export]
    public class MacssiderModuleDefinition : BaseModuleDefinition
    {
        [Import]
        private MacssiderUIComposer UIComposer;

        public override void OnImportsSatisfied()
        {
            // The imported composer is set by now, so views are composed before the base hook
            // continues.
            UIComposer.Compose();
            base.OnImportsSatisfied();
        }
    }

    [Register("AppDelegate")]
    public class AppDelegate : BaseAppDelegate
    {
        [Import]
        private MacssiderModuleDefinition ModuleDefinition;

        protected override BaseBootstrapper CreateBootStrapper()
        {
            return new MacssiderBootStrapper();
        }

        public override void WillFinishLaunching(Foundation.NSNotification notification)
        {
            base.WillFinishLaunching(notification);
            _bootstrapper.Satisfy(this);
        }

        /// <summary>
        /// These selectors bind menu actions to the handlers; each one forwards to a base method
        /// and ignores the sender.
        /// </summary>
        [Action("checkForUpdates:")]
        void Update(Foundation.NSObject n)
        {
            checkForUpdates(n);
        }
        [Action("openAboutWindow:")]
        private void OpenAboutWindow(Foundation.NSObject n)
        {
            openAboutWindow();
        }

        [Action("openHelp:")]
        private void OpenHelp(Foundation.NSObject n)
        {
            openHelp();
        }

        private void SetRightClickMenu()
        {
        }
    }
}
