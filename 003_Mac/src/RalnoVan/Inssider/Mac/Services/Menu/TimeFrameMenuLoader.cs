/*
 * Builds a Timeframe submenu with four choices, from 30 seconds to 10 minutes, under a given
 * parent menu, and keeps its check marks in step with the current timeframe. Each item carries its
 * span in seconds as an NSNumber. Choosing an item casts that number to TimeframeOption and passes
 * it to the timeframe synchronizer. Load fills the shared item list, checks the synchronizer's
 * current option, and then subscribes to setting updates so that later changes re-check the list
 * on the UI thread.
 */
using AppKit;
using Foundation;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Provisioning.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Inssider.Mac.Services.Menu
{
    /// <summary>
    /// A View menu group, after the grouping and band items (as Macssider's own loader of this name).
    /// </summary>
    [Export]
    [Export(typeof(IViewMenuItemsLoader))]
    public class TimeFrameMenuLoader : IViewMenuItemsLoader
    {
        /// <summary>
        /// Filled only by Load, so calling Load a second time adds another four items, and every
        /// item in the list is then checked or cleared.
        /// </summary>
        private readonly List<NSMenuItem> menuItems;
        private readonly ITimeframeSynchronizer timeframeSynchronizer;
        private readonly User user;
        private readonly IEventAggregator eventAggregator;

        public int ItsPreferredOrder => 3;

        [ImportingConstructor]
        public TimeFrameMenuLoader(IEventAggregator eventAggregator, ITimeframeSynchronizer timeFrameSyncrhonizer, User user)
        {
            this.eventAggregator = eventAggregator;
            timeframeSynchronizer = timeFrameSyncrhonizer;            
            this.user = user;

            menuItems = new List<NSMenuItem>();
        }

        public void Load(NSMenu parentMenu)
        {
            // The enum values must equal these second counts, because both the cast in the click
            // handler and the check comparison rely on it.
            var thirtySeconds = new NSMenuItem("30 sec")
            {
                RepresentedObject = new NSNumber(30)
            };
            
            var twoMin = new NSMenuItem("2 min")
            {
                RepresentedObject = new NSNumber(120)
            };

            var fiveMin = new NSMenuItem("5 min")
            {
                RepresentedObject = new NSNumber(300)
            };

            var tenMin = new NSMenuItem("10 min")
            {
                RepresentedObject = new NSNumber(600)
            };           

            menuItems.Add(thirtySeconds);
            menuItems.Add(twoMin);
            menuItems.Add(fiveMin);
            menuItems.Add(tenMin);            

            var menu = new NSMenu("TimeframeSubmenu");

            foreach (var menuItem in menuItems)
            {
                menuItem.Activated += (sender, args) =>
                {
                    // The item is read from sender rather than from the loop variable. For the "2
                    // min" item this reads 120, so Sync receives (TimeframeOption)120.
                    var timeframe = (TimeframeOption)((NSNumber)((NSMenuItem)sender).RepresentedObject).Int32Value;
                    timeframeSynchronizer.Sync(timeframe);
                };                
                menuItem.Action = menuItem.Action;
                menu.AddItem(menuItem);
            }
            
            var parentNSMenuItem = new NSMenuItem("Timeframe");
            parentNSMenuItem.Submenu = menu;
            parentMenu.AddItem(parentNSMenuItem);

            // Checks the item that matches the current option right after building, before any
            // setting event arrives.
            SetCheckStateBasedOnGroupType(timeframeSynchronizer.ItsTimeframeOption);

            // Only updates to the applicationTimeSpanSeconds key pass the filter. The handler runs
            // on the UI thread because it changes menu item state.
            eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe((setting) =>
            {
                SetCheckStateBasedOnGroupType(setting.NewValue.ToTimeframe());
            }, ThreadOption.UIThread, false, (setting) => setting.Key == "applicationTimeSpanSeconds");
        }

        protected void SetCheckStateBasedOnGroupType(TimeframeOption timeframeOption)
        {
            foreach (var item in menuItems)
            {
                var value = ((NSNumber)item.RepresentedObject).Int32Value;

                // One item is On when the option's integer equals its seconds value; an option
                // matching none of the four leaves all of them Off.
                item.State = value == (int)timeframeOption ? NSCellStateValue.On : NSCellStateValue.Off;
            }
        }
    }
}
