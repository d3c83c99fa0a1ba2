/*
 * A view class registered for nib loading. Both constructors call an empty Initialize, so it
 * behaves as a plain NSView.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   [Register("TwoGhzGroupView")]
   public class TwoGhzGroupView : NSView
   {
      public TwoGhzGroupView(IntPtr handle) : base(handle)
      {
         Initialize();
      }

      [Export("initWithCoder:")]
      public TwoGhzGroupView(NSCoder coder) : base(coder)
      {
         Initialize();
      }

      // shared initialization code
      void Initialize()
      {
      }
   }
}
