/*
 * Native window class registered with Objective-C as AuthWindow, with the constructors Cocoa uses
 * to create it from a native handle or from a nib archive.
 */
using System;
using AppKit;
using Foundation;

namespace RalnoVan.InssiderPlus.Mac.Controllers
{
    [Register("AuthWindow")]
    public class AuthWindow : NSWindow
    {
        public AuthWindow(IntPtr handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public AuthWindow(NSCoder coder) : base(coder)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
