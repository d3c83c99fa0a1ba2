/*
 * Builds a "Recording" submenu holding a Start item and a "Stop and Save..." item, then appends it
 * to the caller's menu. Each item gets its own MenuItemBinder tied to a command on the same
 * recording view model. Both binders are kept in fields so Dispose can release them. The items are
 * bound before they are added, and the submenu is attached to its hosting item before that item
 * goes into the parent menu.
 */
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Office.ViewModels;
using AppKit;
using System;
using RalnoVan.Infrastructure.Mac;
using RalnoVan.Infrastructure.Mac.Prismac;
using System.ComponentModel.Composition;
using Prismac = RalnoVan.Infrastructure.Mac.Prismac;

namespace RalnoVan.InssiderPlus.Mac.Menu
{
    [Export]
    public class RecordingMenuLoader : IDisposable
    {
        /// <summary>
        /// One view model serves both binders, so Start and Stop act on the same recording state.
        /// </summary>
        private readonly WSXRecordingMenuViewModel dataContext;
        /// <summary>
        /// Both binder fields stay null until Load runs.
        /// </summary>
        private Prismac.MenuItemBinder startMenuBinder;
        private Prismac.MenuItemBinder stopMenuBinder;


        [ImportingConstructor]
        public RecordingMenuLoader(WSXRecordingMenuViewModel dataContext)
        {
            this.dataContext = dataContext;
        }

        public void Load(NSMenu parentMenu)
        {
            NSMenuItem startMenu = new NSMenuItem("Start");
            startMenuBinder = new Prismac.MenuItemBinder(startMenu, dataContext);
            startMenuBinder.BindCommand(dataContext.GetPropertyName(() => dataContext.ItsStartCommand));

            var stopMenu = new NSMenuItem("Stop and Save...");
            stopMenuBinder = new Prismac.MenuItemBinder(stopMenu, dataContext);
            stopMenuBinder.BindCommand(dataContext.GetPropertyName(() => dataContext.ItsStopCommand));

            // This menu's own title is not what appears in the parent menu; the submenu is shown
            // under the title of the "Recording" item that hosts it.
            var recordingSubmenu = new NSMenu("RecordingSubmenu");
            recordingSubmenu.AddItem(startMenu);
            recordingSubmenu.AddItem(stopMenu);

            var recordingMenu = new NSMenuItem("Recording");
            recordingMenu.Submenu = recordingSubmenu;

            parentMenu.AddItem(recordingMenu);
        }

        /// <summary>
        /// Each binder is disposed only if Load created it, so calling Dispose before Load does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (startMenuBinder != null)
                startMenuBinder.Dispose();
            if (stopMenuBinder != null)
                stopMenuBinder.Dispose();
        }
    }
}
