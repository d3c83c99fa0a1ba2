/*
 * Table cell view registered for nib use. It exposes its designer-connected link button through
 * ItsLinkBtn so that code holding the cell can reach the button, for example to attach handlers.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using System;

namespace RalnoVan.NetworksPresenter.Mac.Views
{
    [Register("DrillInTableCellView")]
    public class DrillInTableCellView : NSTableCellView
    {
        #region Properties
        /// <summary>
        /// Returns the outlet as-is; it is null until the nib connects it and again after
        /// ReleaseDesignerOutlets clears it.
        /// </summary>
        public NSButton ItsLinkBtn
        {
            get
            {
                return _btnLink;
            }
        }

        #endregion

        #region Constructors
        
        // Called when created from unmanaged code
        public DrillInTableCellView(IntPtr handle) : base(handle)
        {
            Initialize();
        }
        
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public DrillInTableCellView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        #endregion

        #region Private Initializer
        // Shared initialization code
        void Initialize()
        {
        }
        #endregion

        #region Outlets
        [Outlet]
        private NSButton _btnLink { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_btnLink != null)
            {
                _btnLink.Dispose();
                _btnLink = null;
            }
        }
        #endregion
    }
}
