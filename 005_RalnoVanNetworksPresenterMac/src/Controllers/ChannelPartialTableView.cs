using System;
using System.Linq;
using AppKit;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;
using ExportAttribute = Foundation.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.Controllers
{
    /// <summary>
    /// Registered under this name so the XIB can instantiate the view by class name.
    /// </summary>
    [Register("ChannelPartialTableView")]
    public class ChannelPartialTableView : NSView
    {
        #region Constructors

        // Called when created from unmanaged code
        public ChannelPartialTableView(IntPtr handle) : base(handle)
        {
            // Both native construction paths run the same setup so either one leaves the view
            // ready.
            Initialize();
        }
        
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public ChannelPartialTableView(NSCoder coder) : base(coder)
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
