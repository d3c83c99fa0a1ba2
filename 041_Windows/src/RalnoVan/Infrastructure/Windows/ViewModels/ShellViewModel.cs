/*
 * Acts as the main window's view model. It builds the commands the shell binds to, turns shortcut
 * keys and the exit menu item into event-aggregator messages, keeps the window title in step with
 * title-changed events, and decides whether a close may proceed. The constructor creates the
 * commands first, then the title subscription, then the File menu entries, because the exit menu
 * item is given the exit command, which must already exist. Optional parts arrive through MEF
 * imports after construction, and OnImportsSatisfied then runs the application information setup.
 * A dropped file reaches the imported drop handler only when the first dropped path is an existing
 * file.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Events;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.UI;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.Infrastructure.Windows.ViewModels
{
    /// <summary>
    /// Imports marked AllowDefault are left null when no part supplies them.
    /// </summary>
    [Export]
    public class ShellViewModel : NotificationObject, IDropTarget, IPartImportsSatisfiedNotification
    {
        #region Configs
        [Import(AllowDefault = true)]
        private ApplicationInformationBase applicationInformation;

        [Import(AllowDefault = true)]
        private IApplicationCloseHandler applicationCloseHandler;

        /// <summary>
        /// AllowRecomposition lets MEF replace this handler after construction, and DragOver and
        /// Drop read the field on every call.
        /// </summary>
        [Import(AllowDefault = true, AllowRecomposition = true)]
        private IFileDropHandler fileDropHandler;

        [Import(AllowDefault = true)]
        private IApplicationAsyncCloseHandler applicationAsyncCloseHandler;

        #endregion

        #region Commands/EventListeners

        private ICommand itsClosingCommand;
        /// <summary>
        /// Kept from the title subscription so the close path can unsubscribe that same handler.
        /// </summary>
        private SubscriptionToken titleChangedToken;

        public ICommand ItsClosingCommand
        {
            get { return itsClosingCommand; }
            set
            {
                // Returns early on the same instance, so bindings get PropertyChanged only on a
                // real change; the other properties below follow this pattern.
                if (itsClosingCommand == value) return;
                itsClosingCommand = value;
                RaisePropertyChanged(() => ItsClosingCommand);
            }
        }

        private ICommand itsLoadedCommand;
        public ICommand ItsLoadedCommand
        {
            get { return itsLoadedCommand; }
            set
            {
                if (itsLoadedCommand == value) return;
                itsLoadedCommand = value;
                RaisePropertyChanged(() => ItsLoadedCommand);
            }
        }

        /// <summary>
        /// Setting key that CompanyLinkOpenHandler passes to ReadDefaultSetting to find the link to
        /// open.
        /// </summary>
        public const string COMPANY_URL_KEY = "_companyUrl";

        private readonly IEventAggregator ea;

        private readonly IMenuService menuService;
        private readonly IAppSettingsAccessor settingsAccessor;

        private ICommand itsOpenCompanyLinkCommand;
        public ICommand ItsOpenCompanyLinkCommand
        {
            get { return itsOpenCompanyLinkCommand; }
            set
            {
                if (itsOpenCompanyLinkCommand == value) return;
                itsOpenCompanyLinkCommand = value;
                RaisePropertyChanged(() => ItsOpenCompanyLinkCommand);
            }
        }

        private ICommand itsOpenFileShortcutCommand;
        public ICommand ItsOpenFileShortcutCommand
        {
            get { return itsOpenFileShortcutCommand; }
            set
            {
                if (itsOpenFileShortcutCommand == value) return;
                itsOpenFileShortcutCommand = value;
                RaisePropertyChanged(() => ItsOpenFileShortcutCommand);
            }
        }

        private ICommand itsSaveFileShortcutCommand;
        public ICommand ItsSaveFileShortcutCommand
        {
            get { return itsSaveFileShortcutCommand; }
            set
            {
                if (itsSaveFileShortcutCommand == value) return;
                itsSaveFileShortcutCommand = value;
                RaisePropertyChanged(() => ItsSaveFileShortcutCommand);
            }
        }

        private ICommand itsExitApplicationShortcutCommand;
        public ICommand ItsExitApplicationShortcutCommand
        {
            get { return itsExitApplicationShortcutCommand; }
            set
            {
                if (itsExitApplicationShortcutCommand == value) return;
                itsExitApplicationShortcutCommand = value;
                RaisePropertyChanged(() => ItsExitApplicationShortcutCommand);
            }
        }

        private ICommand itsTimeFrameChangeShortcutCommand;

        public ICommand ItsTimeFrameChangeShortcutCommand
        {
            get { return itsTimeFrameChangeShortcutCommand; }
            set
            {
                if (itsTimeFrameChangeShortcutCommand == value) return;
                itsTimeFrameChangeShortcutCommand = value;
                RaisePropertyChanged(() => ItsTimeFrameChangeShortcutCommand);
            }
        }
        #endregion

        private string applicationTitle;
        public string ItsTitle
        {
            get { return applicationTitle; }
            set
            {
                if (applicationTitle == value) return;
                applicationTitle = value;
                RaisePropertyChanged(() => ItsTitle);
            }
        }

        private bool useTabbedShellFlag;
        public bool ItsUseTabbedShellFlag
        {
            get { return useTabbedShellFlag; }
            set
            {
                if (useTabbedShellFlag == value) return;
                useTabbedShellFlag = value;
                RaisePropertyChanged(() => ItsUseTabbedShellFlag);
            }
        }

        /// <summary>
        /// Kept from PopulateMenuData so the exit shortcut publishes the same item that was
        /// registered in the menu.
        /// </summary>
        private MGMenuItem exitMenuItem;
        /// <summary>
        /// Starts false and is set only in AppClosingCommandHandler; nothing resets it.
        /// </summary>
        private bool closeConfirmedFlag;

        [ImportingConstructor]
        public ShellViewModel(IEventAggregator ea,
            IMenuService ms,
            IAppSettingsAccessor sa)
        {
            this.ea = ea;
            menuService = ms;
            settingsAccessor = sa;
            // Runs inside the constructor, before MEF fills the imported fields, so none of these
            // steps can use them.
            SubscribeAppEvents();
        }

        private void SubscribeAppEvents()
        {
            SubscribeCommands();
            SubscribeToLocalEvents();
            PopulateMenuData();
        }

        #region HandleCommand
        /// <summary>
        /// Must run before PopulateMenuData, which hands ItsExitApplicationShortcutCommand to the
        /// exit menu item.
        /// </summary>
        private void SubscribeCommands()
        {
            ItsOpenCompanyLinkCommand = new DelegateCommand(CompanyLinkOpenHandler);
            ItsLoadedCommand = new DelegateCommand(ApplicationInitializedCommandHandler);
            // Takes the window's CancelEventArgs so the handler can stop the close by setting
            // Cancel.
            ItsClosingCommand = new DelegateCommand<CancelEventArgs>(AppClosingCommandHandler);
            ItsOpenFileShortcutCommand = new DelegateCommand(OpenFileShortcutCommandHandler);
            ItsSaveFileShortcutCommand = new DelegateCommand(SaveFileShortcutCommandHandler);
            ItsTimeFrameChangeShortcutCommand = new DelegateCommand<string>(TimeFrameChangeShortcutCommandHandler);
            ItsExitApplicationShortcutCommand = new DelegateCommand(ExitApplicationShortcutCommandHandler);
        }

        private void SubscribeToLocalEvents()
        {
            titleChangedToken = ea
                .GetEvent<ApplicationTitleChangedEvent>()
                .Subscribe(AppInfoExecuteToken);
        }

        private void UnsubscribeToLocalEvents()
        {
            ea
                .GetEvent<ApplicationTitleChangedEvent>()
                .Unsubscribe(titleChangedToken);
        }

        private void CompanyLinkOpenHandler()
        {
            var url = settingsAccessor.ReadDefaultSetting<string>(COMPANY_URL_KEY);
            // A missing, empty or whitespace setting publishes nothing and starts no process.
            if (String.IsNullOrWhiteSpace(url))
                return;

            ea.GetEvent<ShellButtonClickEvent>().Publish("CompanyLink");
            // With two strings, Process.Start treats url as the file to start and "CompanyLink" as
            // its arguments.
            Process.Start(url, "CompanyLink");
        }

        protected virtual async void AppClosingCommandHandler(CancelEventArgs args)
        {
            // A confirmed close shuts the application down, which closes this window again; that
            // close goes ahead without asking again.
            if (closeConfirmedFlag)
                return;

            bool closeConfirmed;
            if (applicationAsyncCloseHandler != null)
            {
                // The async handler's result is compared with the default value of
                // UserConfirmationResult, so closing goes ahead only when that exact value comes
                // back. Any other value cancels the close. When this handler is imported, it takes
                // precedence and applicationCloseHandler is never asked. The window's closing
                // event returns at the first await, so the close is cancelled before it; an
                // answer that comes later and confirms closes the window through the shutdown.
                args.Cancel = true;
                args.Cancel = await applicationAsyncCloseHandler.CanCloseApplicationAsync(args) != default(UserConfirmationResult);
                closeConfirmed = !args.Cancel;
            }
            else
            {
                // With no handler the close is confirmed, and with one only
                // UserConfirmationResult.Cancel blocks it. This differs from the async branch,
                // which lets the close go ahead only on the default value.
                closeConfirmed = applicationCloseHandler == null
                    || applicationCloseHandler.CanCloseApplication() != UserConfirmationResult.Cancel;
                args.Cancel = !closeConfirmed;
            }

            if (closeConfirmed)
            {
                // Set before CleanUp because Shutdown closes this window again and re-enters this
                // handler.
                closeConfirmedFlag = true;
                // Removes the title subscription before shutdown, so no title event reaches this
                // view model afterward.
                UnsubscribeToLocalEvents();
                CleanUp();
            }
        }

        protected virtual void SaveFileShortcutCommandHandler()
        {
            // Publishes only a request name and does no saving or opening itself.
            ea.GetEvent<ApplicationShortcutKeyRequestEvent>().Publish("SaveFile");
        }

        protected virtual void OpenFileShortcutCommandHandler()
        {
            ea.GetEvent<ApplicationShortcutKeyRequestEvent>().Publish("OpenFile");
        }

        protected virtual void TimeFrameChangeShortcutCommandHandler(string timeFrame)
        {
            // For example, a parameter of "5" publishes "TimeFrame5", and a null parameter
            // publishes just "TimeFrame", because Concat treats null as empty.
            ea.GetEvent<ApplicationShortcutKeyRequestEvent>().Publish(string.Concat("TimeFrame", timeFrame));
        }

        private void ExitApplicationShortcutCommandHandler()
        {
            // Publishes the exit item first and then closes the main window. The application is
            // not shut down directly, so the close goes through the window's Closing event.
            ea.GetEvent<MenuItemClickEvent>().Publish(exitMenuItem);

            // Skipped when there is no running application or main window, so the shortcut only
            // publishes the exit item in that case.
            if (Application.Current != null && Application.Current.MainWindow != null)
                Application.Current.MainWindow.Close();
        }

        #endregion

        #region MenuData

        private void PopulateMenuData()
        {
            exitMenuItem = menuService.ItsMenuFactory.ExitMenuItem;
            // The separator's order is set to the exit item's Order plus one. For example, an exit
            // Order of 100 gives a separator at 101.
            var _separatorItem = menuService.ItsMenuFactory.CreateSeparator(exitMenuItem.Order + 1);
            var _fileMenuItem = menuService.ItsMenuFactory.FileMenuItem;

            // A click on Exit in the menu then runs the same handler as the keyboard shortcut.
            exitMenuItem.Command = ItsExitApplicationShortcutCommand;
            menuService.Register(_separatorItem, _fileMenuItem);
            menuService.Register(exitMenuItem, _fileMenuItem);
        }
        #endregion

        #region Infrastructure

        /// <summary>
        /// Runs for each ApplicationTitleChangedEvent, and going through ItsTitle raises
        /// PropertyChanged only when the text differs.
        /// </summary>
        private void AppInfoExecuteToken(string title)
        {
            ItsTitle = title;
        }

        
        void ApplicationInitializedCommandHandler()
        {
            // Carries no data, only the signal that the shell's loaded command ran.
            ea.GetEvent<ApplicationLoadedEvent>().Publish(EventArgs.Empty);
        }

        void CleanUp()
        {
            // Announces the shutdown before calling Application.Current.Shutdown, so subscribers
            // run while the application still exists.
            ea.GetEvent<ApplicationShuttingDownEvent>().Publish(EventArgs.Empty);
            Application.Current.Shutdown();
        }
        #endregion


        #region Property Exported by MEF

        public void OnImportsSatisfied()
        {
            // With no ApplicationInformationBase export, no information is initialized.
            if (applicationInformation != null)
            {
                applicationInformation.InitializeInformation();
            }
        }
        #endregion

        /// <summary>
        /// returns the first dropped file path, or null if there is none
        /// </summary>
        /// <param name="droppedObject"></param>
        /// <returns></returns>
        private static string TackFileFromObject(object droppedObject)
        {
            var data = droppedObject as IDataObject;
            if (data == null)
                return null;

            // Drags that carry no file list, such as plain text, yield null.
            if (!data.GetDataPresent(DataFormats.FileDrop))
                return null;

            var droppedPaths = data.GetData(DataFormats.FileDrop) as string[];
            if (droppedPaths == null || droppedPaths.Length == 0)
                return null;

            // Only the first path counts, so with several files dropped the rest are ignored.
            var firstPath = droppedPaths[0];
            // A folder or a path that no longer exists fails this check and yields null. An
            // existing file is returned as an absolute path through GetFullPath.
            if (File.Exists(firstPath))
                return Path.GetFullPath(firstPath);

            return null;
        }

        #region IDropTarget Implementation
        public void DragOver(IDropInfo dropInfo)
        {
            // With no drop handler, Effects is left as it was.
            if (fileDropHandler == null)
                return;

            string file = TackFileFromObject(dropInfo.Data);
            // Copy marks the drop as allowed only when the handler accepts this exact file.
            // Anything else, including a null path, gives None.
            if (!string.IsNullOrEmpty(file) && fileDropHandler.CanHandleFile(file))
                dropInfo.Effects = DragDropEffects.Copy;
            else
                dropInfo.Effects = DragDropEffects.None;
        }

        public void Drop(IDropInfo dropInfo)
        {
            // Extracts the path again rather than reusing DragOver's result, then calls HandleFile
            // without asking CanHandleFile a second time.
            var file = TackFileFromObject(dropInfo.Data);
            if (string.IsNullOrEmpty(file))
                return;

            fileDropHandler.HandleFile(file);
        }
        #endregion
    }
}
