/*
 * Native view whose two platform constructors, one from a native handle and one from a coder
 * archive, both run an empty Initialize hook.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RalnoVan.NetworksPresenter.Office.Mac.Controllers
{
    public class ChannelsTableView : NSView
    {
        public ChannelsTableView(IntPtr handle)
            : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ChannelsTableView(NSCoder coder)
            : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }

}
