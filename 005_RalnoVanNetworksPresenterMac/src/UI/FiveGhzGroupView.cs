/*
 * Registers a plain NSView as FiveGhzGroupView for nib loading; FiveGhzGroupViewController casts
 * its View to this type.
 */
using System;

using AppKit;
using CoreGraphics;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    [Register ("FiveGhzGroupView")]
    public class FiveGhzGroupView : NSView
    {
        //--Constructors--
        public FiveGhzGroupView(IntPtr handle) : base(handle) {
           InitializeVariables();
        }

        [Export("initWithCoder:")]
        public FiveGhzGroupView(NSCoder coder) : base(coder) {
           InitializeVariables();
        }

        //--Methods--
        private void InitializeVariables() {
        }
    }
}
