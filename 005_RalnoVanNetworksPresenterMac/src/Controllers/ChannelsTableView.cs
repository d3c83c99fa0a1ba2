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
    /// Not registered by name; it is only reachable through the handle and coder constructors.
    /// </summary>
    public class ChannelsTableView : NSView
    {
        #region Constructors

        // Called when created from unmanaged code
        public ChannelsTableView(IntPtr handle) : base(handle)
        {
            // Both native construction paths run the same setup so either one leaves the view
            // ready.
            Initialize();
        }
        
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public ChannelsTableView(NSCoder coder) : base(coder)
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
