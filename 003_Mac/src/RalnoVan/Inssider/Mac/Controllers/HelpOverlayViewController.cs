/*
 * Displays a help overlay image and tells listeners when its close button is pressed. The nib's
 * CloseHelpOverlay: action calls CloseHelpOverlayClicked, which raises
 * CloseHelpOverlayClickedEvent with this controller as sender. Subscribers decide how to dismiss
 * the overlay. AwakeFromNib loads help_overlay.png into the image outlet.
 */
using System;
using System.Linq;
using Foundation;
using AppKit;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Infrastructure.Mac.Helpers;

namespace RalnoVan.Inssider.Mac.Controllers
{
	[RegionViewController("HelpOverlayViewConentRegion")]
	[Register ("HelpOverlayViewController")]
	[System.ComponentModel.Composition.Export]
	public class HelpOverlayViewController : NSViewController
	{

        /// <summary>
        /// Raised with EventArgs.Empty on each close click. Nothing happens when no handler is
        /// attached.
        /// </summary>
        public event EventHandler CloseHelpOverlayClickedEvent;
        private NSImageView itsHelpOverlayImageView;

		#region Constructors

		// Called when created from unmanaged code
		public HelpOverlayViewController (nint handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public HelpOverlayViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Call to load from the XIB/NIB file
		public HelpOverlayViewController () : base ("HelpOverlayView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		private void Initialize()
		{
		}

		//strongly typed view accessor
		public new HelpOverlayView View {
			get {
				return (HelpOverlayView)base.View;
			}
		}

        private void OnCloseHelpOverlayClicked()
        {
            // Copies the delegate to a local so an unsubscribe between the null check and the call
            // cannot leave a null handler being invoked.
            EventHandler handler = CloseHelpOverlayClickedEvent;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            // Assumes the image outlet is connected in the nib, because the image is assigned
            // without a null check.
            itsHelpOverlayImageView.Image = NSImage.ImageNamed("help_overlay.png");
        }

        [Outlet]
        private NSImageView ItsHelpOverlayImageView
        {
            get { return itsHelpOverlayImageView; }
            set { itsHelpOverlayImageView = value; }
        }

        [Action("CloseHelpOverlay:")]
        private void CloseHelpOverlayClicked(NSButton sender)
        {
            OnCloseHelpOverlayClicked();
        }

        private void ReleaseDesignerOutlets()
        {
            if (ItsHelpOverlayImageView != null)
            {
                ItsHelpOverlayImageView.Dispose();
                ItsHelpOverlayImageView = null;
            }
        }
		
		#endregion
	}
}
