/*
 * Builds a "Timeframe" submenu of three items, each carrying a seconds value (120, 300 or 600).
 * Clicking an item casts its value to TimeframeOption and passes it to the synchronizer. Check
 * marks are set from the synchronizer's current option during Load, and again whenever an int
 * setting keyed "applicationTimeSpanSeconds" is published. Each call to Load appends three more
 * items to the shared list.
 */
using AppKit;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Foundation;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Mac.Services.Menu;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Inssider.Interfaces;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace Macssider.Menu
{
    [Export(typeof(IViewMenuItemsLoader))]
    [Export(typeof(TimeFrameMenuLoader))]
    public class TimeFrameMenuLoader : IViewMenuItemsLoader
    {
        /// <summary>
        /// Filled only by Load, and the check-mark loop walks it, so before Load no item can be
        /// checked.
        /// </summary>
        private readonly List<NSMenuItem> _timeframeMenuItems;
        private readonly ITimeframeSynchronizer _timeframeSynchronizer;
        private readonly IEventAggregator _eventAggregator;


        public int ItsPreferredOrder { get { return 3; } }

        [ImportingConstructor]
        public TimeFrameMenuLoader(IEventAggregator eventAggregator, ITimeframeSynchronizer timeFrameSyncrhonizer)
        {
            _eventAggregator = eventAggregator;
            _timeframeMenuItems = new List<NSMenuItem>();
            _timeframeSynchronizer = timeFrameSyncrhonizer;
        }

        public void Load(NSMenu parentMenu)
        {
            NSMenuItem twoMinItem = new NSMenuItem("2 min");
            NSMenuItem tenMinItem = new NSMenuItem("10 min");
            NSMenuItem fiveMinItem = new NSMenuItem("5 min");

            // List order is 2, 5, 10 minutes, so the submenu shows them in that order, not in
            // creation order.
            _timeframeMenuItems.Add(twoMinItem);
            _timeframeMenuItems.Add(fiveMinItem);
            _timeframeMenuItems.Add(tenMinItem);

            // The number is both what gets synced on click and what is compared for the check
            // mark, so it must equal the int value of the matching TimeframeOption; 600 = 10 × 60
            // seconds.
            tenMinItem.RepresentedObject = new NSNumber(600);
            fiveMinItem.RepresentedObject = new NSNumber(300);
            twoMinItem.RepresentedObject = new NSNumber(120);

            NSMenu subMenu = new NSMenu("TimeframeSubmenu");

            foreach (NSMenuItem menuItem in _timeframeMenuItems)
            {
                menuItem.Activated += OnTimeframeItemActivated;
                subMenu.AddItem(menuItem);
            }

            NSMenuItem timeframeMenuItem = new NSMenuItem("Timeframe");
            timeframeMenuItem.Submenu = subMenu;

            // Appropriately set checked state when menu opens.
            SetCheckStateBasedOnGroupType(_timeframeSynchronizer.ItsTimeframeOption);

            parentMenu.AddItem(timeframeMenuItem);

            // The filter ignores other setting keys, and changes are handled on the UI thread.
            _eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>()
                .Subscribe(SettingUpdatedHandler, ThreadOption.UIThread, false, appSetting => appSetting.Key == "applicationTimeSpanSeconds");
        }

        internal void OnTimeframeItemActivated(object sender, EventArgs e)
        {
            // For example, "5 min" yields 300, which is cast and synced; this method itself
            // changes no check marks.
            var timeframeOption = (TimeframeOption)((sender as NSMenuItem).RepresentedObject as NSNumber).Int32Value;
            _timeframeSynchronizer.Sync(timeframeOption);
        }

        /// <summary>
        /// Sets the check state of the menu items appropriately based on the selected timeframe.
        /// </summary>
        protected void SetCheckStateBasedOnGroupType(TimeframeOption timeframeOption)
        {
            foreach (NSMenuItem item in _timeframeMenuItems)
            {
                // Exactly one item turns On when the option is 120, 300 or 600; any other value
                // leaves all three Off.
                int itemTimeframeOption = (item.RepresentedObject as NSNumber).Int32Value;
                item.State = itemTimeframeOption == (int)timeframeOption ? NSCellStateValue.On : NSCellStateValue.Off;
            }
        }

        private void SettingUpdatedHandler(AppSetting<int> appSetting)
        {
            SetCheckStateBasedOnGroupType(appSetting.NewValue.ToTimeframe());
        }
    }
}
