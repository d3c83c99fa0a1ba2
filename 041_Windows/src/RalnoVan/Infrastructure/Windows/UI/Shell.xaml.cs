/*
 * Main window composed through MEF. The constructor takes the event aggregator and settings
 * accessor, loads the XAML and sets the thread culture. Once the window source exists, it restores
 * either the saved maximized flag or the saved placement string. The closing handler writes both
 * back under the same two keys. Preview key presses are republished as ShellPreviewKeyDownEvent
 * after a non-null application information object has been imported.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Events;
using RalnoVan.Infrastructure.Windows.ViewModels;
using RalnoVan.Infrastructure.Windows.Bootup;
using System.ComponentModel.Composition;


namespace RalnoVan.Infrastructure.Windows.UI
{
    [Export]
    public partial class Shell : Window
    {
        public const string MAIN_WINDOW_PLACEMENT_SETTING_KEY = "mainWindowPlacement";

        public const string IS_MAXIMIZED_SETTING_KEY = "isMaximized";

        private readonly IEventAggregator _eventAggregator;

        private readonly IAppSettingsAccessor _appsettingsAccessor;

        /// <summary>
        /// Setting the imported view model makes it the window's DataContext; there is no getter,
        /// so it cannot be read back through this property.
        /// </summary>
        [Import]
        public ShellViewModel ViewModel { set { DataContext = value; } }

        [Import]
        private ApplicationInformationBase ApplicationInformation
        {
            set
            {
                // Key forwarding is wired only when a non-null value is imported; the value itself
                // is not stored.
                if (value != null)
                {
                    PreviewKeyDown += HandleWindowPreviewKeyDown;
                }
            }
        }

        [ImportingConstructor]
        public Shell(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
        {
            _eventAggregator = eventAggregator;

            InitializeComponent();
            this._appsettingsAccessor = appSettingsAccessor;

            this.SetCultureInfo(CultureInfo.InvariantCulture);

        }

        /// <summary>
        /// The given culture affects formatting on the current thread, while the UI culture is set
        /// to invariant whatever the argument is.
        /// </summary>
        public void SetCultureInfo(CultureInfo cultureInfo)
        {
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // When this flag is true the window is maximized and the stored placement string is
            // not applied at all.
            bool isMaximized = this._appsettingsAccessor.ReadDefaultSetting<bool>(IS_MAXIMIZED_SETTING_KEY);

            if (isMaximized)
            {
                this.WindowState = WindowState.Maximized;
            }
            else
            {
                this.SetPlacement(this._appsettingsAccessor.ReadDefaultSetting<string>(MAIN_WINDOW_PLACEMENT_SETTING_KEY));
            }
        }

        private void HandleWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Subscribers receive the same KeyEventArgs instance, so with a synchronous
            // subscription, setting Handled stops further routing of the key.
            _eventAggregator.GetEvent<ShellPreviewKeyDownEvent>().Publish(e);
        }

        private void HandleWindowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // Each write has its own try block, so a failed placement write still lets the
                // maximized flag be saved, and no exception escapes from the closing handler.
                this._appsettingsAccessor.WriteDefaultSetting(MAIN_WINDOW_PLACEMENT_SETTING_KEY, this.GetPlacement());
            }
            catch (Exception)
            {
            }

            bool isMaximized = (this.WindowState == WindowState.Maximized);

            try
            {
                this._appsettingsAccessor.WriteDefaultSetting(IS_MAXIMIZED_SETTING_KEY, isMaximized);
            }
            catch (Exception)
            {
            }
        }
    }
}
