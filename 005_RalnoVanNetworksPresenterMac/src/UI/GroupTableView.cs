/*
 * Registers a plain NSView under the native name GroupTableView for creation from nibs or native
 * code, with both constructors calling the same initialization hook.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    [Register ("GroupTableView")]
    public class GroupTableView : NSView
    {
        //--Constructors--
        public GroupTableView (IntPtr handle) : base(handle) {
           InitializeVariables();
        }

        [Export("initWithCoder:")]
        public GroupTableView(NSCoder coder) : base(coder) {
           InitializeVariables();
        }
        
        //--Methods--
        private void InitializeVariables() {
        }

        private void buildUI() {
        }
    }
}
