/*
 * Shows an image and a message for the Wi-Fi app's current state, such as no adapters, waiting for
 * data, data filtered out or waiting for registration. AwakeFromNib styles the help link, builds
 * the message table, renders the view model's current state once, then subscribes to
 * WiFiAppStateChangedEvent so each later change re-renders the view. The message text comes from
 * the view model's ItsMesssage key rather than from the state value. That key is translated
 * through a fixed lookup table.
 */
using System;
using Foundation;
using AppKit;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiFrontend.ViewModels;
using System.Collections.Generic;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.Events;

namespace RalnoVan.Inssider.Mac.Controllers
{
	[Register("AppStateViewController")]
	[System.ComponentModel.Composition.Export]
	[RegionViewController("AppStateContentRegion")]
	public class AppStateViewController : NSViewController
	{
        private NSImageView itsNoAdapterView;
        private NSImageView itsStateImage;
        private NSTextField itsStateMessageLabel;
        private NSButton itsNoAdapterHelpButton;
        
		#region Constructors
        /// <summary>
        /// Both imports are filled by MEF composition and are used in AwakeFromNib, so composition
        /// must happen before the nib awakes.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        private IEventAggregator ItsEventAggregator;
        [System.ComponentModel.Composition.Import]
        private WiFiAppStateViewModel ItsViewModel;
        /// <summary>
        /// Maps the message keys that the view model reports to display text. It is built in
        /// AwakeFromNib, so it is null before that.
        /// </summary>
        private Dictionary<string, string> ItsStateMessages;

		// Called when created from unmanaged code
		public AppStateViewController (nint handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public AppStateViewController (NSCoder coder) : base (coder)
		{
		}
		
		// Call to load from the XIB/NIB file
		public AppStateViewController () : base ("AppStateView", NSBundle.MainBundle)
		{
		}

		#endregion

        [Outlet]
        private NSImageView ItsNoAdapterView
        {
            get { return itsNoAdapterView; }
            set { itsNoAdapterView = value; }
        }

        [Outlet]
        private NSImageView ItsStateImage
        {
            get { return itsStateImage; }
            set { itsStateImage = value; }
        }

        [Outlet]
        private NSTextField ItsStateMessageLabel
        {
            get { return itsStateMessageLabel; }
            set { itsStateMessageLabel = value; }
        }

        [Outlet]
        private NSButton ItsNoAdapterHelpButton
        {
            get { return itsNoAdapterHelpButton; }
            set { itsNoAdapterHelpButton = value; }
        }

        private void ReleaseDesignerOutlets()
        {
            if (ItsNoAdapterView != null)
            {
                ItsNoAdapterView.Dispose();
                ItsNoAdapterView = null;
            }
            if (ItsStateImage != null)
            {
                ItsStateImage.Dispose();
                ItsStateImage = null;
            }
            if (ItsStateMessageLabel != null)
            {
                ItsStateMessageLabel.Dispose();
                ItsStateMessageLabel = null;
            }
            if (ItsNoAdapterHelpButton != null)
            {
                ItsNoAdapterHelpButton.Dispose();
                ItsNoAdapterHelpButton = null;
            }
        }

		//strongly typed view accessor
		public new AppStateView View {
			// Casts the loaded root view. It assumes the nib's view is an AppStateView.
			get {
				return (AppStateView)base.View;
			}
		}

        public override void AwakeFromNib()
        {
            try
            {
                // Blue right-aligned help link. If attributed styling throws, it falls back to the
                // same text as a plain title.
                NSAttributedString title = "What is this?".ToAttributedString(NSColor.FromDeviceRgba(0.16f, 0.361f, 0.722f, 1.0f), ".HelveticaNeueDeskInterface-Regular", 12.0f, NSTextAlignment.Right);
                itsNoAdapterHelpButton.AttributedTitle = title;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AppStateViewController: Exception while adding atttributed title to noAdapterButton {0}", e.Message);
                itsNoAdapterHelpButton.Title = "What is this?";
            }
            itsNoAdapterHelpButton.Activated += ((s, a) => "noAdaptersKbUrl".StringForResourceKey().Browse());
            // Keys must match the view model's message keys exactly. A non-blank key missing here
            // makes the lookup in SubscribeToStateChangedEvent throw KeyNotFoundException.
            ItsStateMessages = new Dictionary<string, string>
            {
                {"_noAdaptersDetectedMessage", "No Wi-Fi Adapters Detected"},
                {"_wifiDataWaitingMessage", "Waiting for Wi-Fi data"},
                {"_allDataFilteredOutMessage", "All Wi-Fi Data Filtered Out"},
                {"_registrationWaitingMessage", "Waiting for Registration"},
                {"_exportingDataMessage", "Exporting Wi-Spy Recording"}
            };
            // Renders the current state before subscribing, so the view is correct even if no
            // change event ever arrives.
            SubscribeToStateChangedEvent(ItsViewModel.ItsState);
            ItsEventAggregator.GetEvent<WiFiAppStateChangedEvent>().Subscribe(SubscribeToStateChangedEvent);
        }


        /// <summary>
        /// Renders one state. States without a case, such as exporting, get a null image, which
        /// clears any previous image. DataWaitingMessage and SubscriptionWiFiAdapterWaiting share
        /// the hourglass image.
        /// </summary>
        private void SubscribeToStateChangedEvent(WiFiAppStateType state)
        {
            NSImage image = null;

            switch (state)
            {
                case WiFiAppStateType.NoAdaptersMessage:
                    image = NSImage.ImageNamed("no_adapters.png");
                    break;
                case WiFiAppStateType.DataFilteredOut:
                    image = NSImage.ImageNamed("filter.png");
                    break;
                case WiFiAppStateType.DataWaitingMessage:
                case WiFiAppStateType.SubscriptionWiFiAdapterWaiting:
                    image = NSImage.ImageNamed("hourglass.png");
                    break;
                case WiFiAppStateType.RegistrationWaitingMessage:
                    image = NSImage.ImageNamed("registration.png");
                    break;
            }
            itsStateImage.Image = image;
            // Chained assignment: the no-adapter image and its help button are shown together, and
            // only for NoAdaptersMessage.
            itsNoAdapterView.Hidden = itsNoAdapterHelpButton.Hidden = state != WiFiAppStateType.NoAdaptersMessage;
            var stateMessage = ItsViewModel.ItsMesssage;
            // A null or whitespace key clears the label. Otherwise the key is translated, so
            // "_wifiDataWaitingMessage" shows "Waiting for Wi-Fi data".
            itsStateMessageLabel.StringValue = string.IsNullOrWhiteSpace(stateMessage)
                                                   ? string.Empty
                                                   : ItsStateMessages[stateMessage];
        }
    }
}
