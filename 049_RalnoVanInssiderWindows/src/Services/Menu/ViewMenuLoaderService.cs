/*
 * Builds the View menu: a checkable "Dark" item and, when a TimeframeMenu is imported, a timeframe
 * submenu followed by a separator. Load builds the items, then subscribes to capture-open progress
 * and live-status events. When a capture finishes opening, timeframe options longer than the
 * recorded span are disabled, and any live-status change re-enables them. Toggling Dark saves the
 * checkmark state and publishes it on DarkModeEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Events;
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export(typeof(IMenuLoaderService))]
    [Export(typeof(ViewMenuLoaderService))]
    public class ViewMenuLoaderService : IMenuLoaderService
    {
        /// <summary>
        /// This is a field import, so MEF fills it after the constructor runs; it is still null
        /// inside the constructor.
        /// </summary>
        [Import]
        internal IMenuService MenuService;
        /// <summary>
        /// AllowDefault lets composition succeed without a TimeframeMenu export and leaves this
        /// field null; every use below checks for that.
        /// </summary>
        [Import(AllowDefault= true)]
        internal TimeframeMenu ViewTimeframeMenu;
        protected readonly IEventAggregator _eventAggregator;
        readonly IAppSettingsAccessor ItsAppSettingsAccessor;
        readonly IPcapReaderService ItsPcapReaderService;

        /// <summary>
        /// Built in CreateViewMenuItems and read by DarkMode_Handler, so the handler relies on Load
        /// having run.
        /// </summary>
        internal MGMenuItem DarkModeMenuItem;

        protected MGMenuItem _viewMenuItem;

        public int ItsTopLevelPreferredPosition { get { return 2; } }

        [ImportingConstructor]
        internal ViewMenuLoaderService(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor, IPcapReaderService pcapReaderService)
        {
            _eventAggregator = eventAggregator;
            ItsAppSettingsAccessor = appSettingsAccessor;
            ItsPcapReaderService = pcapReaderService;
        }

        public void Load()
        {
            AddViewMenuItems();
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<PcapOpenProgressEvent>().Subscribe(PcapOpenProgressEventHandler);
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(LiveStatusChangedEventHandler);
        }

        private void LiveStatusChangedEventHandler(bool isLive)
        {
            // Any change of live status re-enables every timeframe choice, lifting the limits set
            // from a loaded capture, and the Timeframe item itself, made disabled.
            UpdateTimeframeOptions();
            ViewTimeframeMenu?.ItsTimeframeMenuItem?.SetMenuEnabled(true);
        }

        private void UpdateTimeframeOptions()
        {
            if (ViewTimeframeMenu == null || ViewTimeframeMenu.ItsTimeframeMenuItem == null)
            { return; }

            foreach (MGMenuItem item in ViewTimeframeMenu.ItsTimeframeMenuItem.ItsMenuItems)
            {
                item.SetMenuEnabled(true);
            }
        }

        private void PcapOpenProgressEventHandler(double precentOpen)
        {
            // Only the final progress report of exactly 1.0 triggers the check; a partial value
            // such as 0.5 returns at once.
            if (precentOpen != 1.0) { return; }

            if (ViewTimeframeMenu == null || ViewTimeframeMenu.ItsTimeframeMenuItem == null)
            { return; }

            var durationOfRecordedData = ItsPcapReaderService.TimeOfLastFrame() - ItsPcapReaderService.TimeOfFirstFrame();
            foreach (MGMenuItem menuItem in ViewTimeframeMenu.ItsTimeframeMenuItem.ItsMenuItems)
            {
                try
                {
                    // Each option's display text maps to a timeframe value, which is cast to int
                    // and compared with seconds. With 90 seconds recorded, an option worth 300 is
                    // disabled and one worth 60 stays enabled. This loop only disables options.
                    if ((int)ViewTimeframeMenu.GetTimeframeOptionFromDisplayText(menuItem.ItsDisplayText) > durationOfRecordedData.TotalSeconds)
                    { menuItem.SetMenuEnabled(false); }
                }
                catch (Exception ex)
                {
                    // A failure for one item is logged, and the loop goes on to the remaining
                    // items.
                    LogHelper.Singleton.Error("Exception in ViewMenuLoaderService::PcapOpenProgressEventHandler(): {0}", ex.Message);
                }
            }
        }

        private void DarkMode_Handler()
        {
            try
            {
                // Saves the checkmark under darkModeFlag, the same key CreateViewMenuItems reads
                // when the menu is built.
                ItsAppSettingsAccessor.WriteDefaultSetting("darkModeFlag", DarkModeMenuItem.ItsHasCheckmark);
            }
            catch (Exception ex)
            {
                LogHelper.Singleton.Error("Dark mode failed to apply : {0}", ex.Message);
            }
            // The publish sits outside the try, so subscribers get the new state even when saving
            // the setting fails.
            _eventAggregator.GetEvent<DarkModeEvent>().Publish(DarkModeMenuItem.ItsHasCheckmark);
        }

        protected void AddViewMenuItems()
        {
            _viewMenuItem = MenuService.ViewMenuItem;

            //Dark mode
            CreateViewMenuItems();
            // CreateViewMenuItems must run first because it creates the DarkModeMenuItem added
            // here.
            MenuService.AddMenuItem(DarkModeMenuItem, _viewMenuItem);

            if (ViewTimeframeMenu != null)
            {
                //Timeframe options
                MenuService.AddMenuItem(ViewTimeframeMenu.CreateTimeframeMenuItem(), _viewMenuItem);
                //Add seperator after Timeframe options
                MenuService.AddMenuItem(MenuService.AddMenuSeperator(20), _viewMenuItem);
            }
        }

        protected void CreateViewMenuItems()
        {
            bool darkModeFlag = ItsAppSettingsAccessor.ReadDefaultSetting<bool>("darkModeFlag");

            DarkModeMenuItem = new MGMenuItem("Dark", 5)
            {
                ItsHasCheckmark = darkModeFlag,
                ItsIsChecked = true,
                ItsCommand = new MGCommand(DarkMode_Handler)
            };
        }
    }
}
