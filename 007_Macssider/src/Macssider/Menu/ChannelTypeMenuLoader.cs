/*
 * Builds the "Channels View" menu item and hands it to GroupTypesMenuLoader to be wired as a
 * group-type choice. It then switches the item's action on or off to follow the channel-state flag
 * of ChannelStateSynchronizer, rechecking that flag whenever the synchronizer raises a property
 * change.
 */
using AppKit;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Mac.Services.Menu;
using RalnoVan.WiFi.Enums;

namespace Macssider.Menu
{
	[Export(typeof(IMenuLoaderService))]
	public class ChannelTypeMenuLoader : IMenuLoaderService
	{
		readonly GroupTypesMenuLoader _groupTypesMenuLoader;
		internal NSMenuItem channelsMenuItem;
		RalnoVan.Inssider.Office.Services.ChannelStateSynchronizer _channelStateSynchronizer;
		/// <summary>
		/// Holds the action the item had after being attached, so it can be put back when the flag
		/// turns on again.
		/// </summary>
		ObjCRuntime.Selector selector;

		public int ItsTopLevelPreferredPosition => 0;

		[ImportingConstructor]
        public ChannelTypeMenuLoader(GroupTypesMenuLoader groupTypesMenuLoader, RalnoVan.Inssider.Office.Services.ChannelStateSynchronizer channelStateSynchronizer)
		{
			_channelStateSynchronizer = channelStateSynchronizer;
			_groupTypesMenuLoader = groupTypesMenuLoader;
		}

		public void Load()
		{
			channelsMenuItem = new NSMenuItem("Channels View");
			channelsMenuItem.RepresentedObject = new Foundation.NSNumber((int)GroupType.ChannelGroup);

			//Group-By Menu will get subscribed to events on it's own based that this menu item is added to it.
			_groupTypesMenuLoader.AttachGroupTypeMenuItems(channelsMenuItem);

			// Must be read before the first SetActionForChannelTypeItem call, because that call
			// clears Action when the flag is false and the original would then be lost.
			selector = channelsMenuItem.Action;
			SetActionForChannelTypeItem(_channelStateSynchronizer.ItsChannelStateEnabledFlag);
			_channelStateSynchronizer.PropertyChanged += channelStateSynchronizer_PropertyChanged;
		}

		void SetActionForChannelTypeItem(bool channelStateEnabledFlag)
        {
            channelsMenuItem.Action = channelStateEnabledFlag ? selector : null;
        }

		void channelStateSynchronizer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Runs for any property name, not only the flag's, and rereads the current flag each
			// time.
			SetActionForChannelTypeItem(_channelStateSynchronizer.ItsChannelStateEnabledFlag);
		}
    }
}
