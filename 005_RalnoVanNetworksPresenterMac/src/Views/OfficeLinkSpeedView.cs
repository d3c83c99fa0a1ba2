using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.Views
{
    /// <summary>
    /// Not registered by name; reachable only through the handle and coder constructors.
    /// </summary>
    public class OfficeLinkSpeedView : NSView
    {
        #region Constructors

        // Called when created from unmanaged code
        public OfficeLinkSpeedView(IntPtr handle) : base(handle)
        {
            Initialize();
        }
        
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public OfficeLinkSpeedView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
        }
        #endregion
    }
}
