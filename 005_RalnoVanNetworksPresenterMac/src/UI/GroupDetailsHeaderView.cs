/*
 * Registers a plain NSView under the native name GroupDetailsHeaderView so a nib or native code
 * can create it, with both constructors sharing one initialization hook.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    [Register ("GroupDetailsHeaderView")]
    public class GroupDetailsHeaderView : NSView
    {
        //--Constructors--
        public GroupDetailsHeaderView (IntPtr handle) : base(handle) {
           InitializeVariables();
        }

        [Export("initWithCoder:")]
        public GroupDetailsHeaderView(NSCoder coder) : base(coder) {
           InitializeVariables();
        }

        //--Methods--
        private void InitializeVariables() {
        }

        private void buildUI() {
        }
    }
}
