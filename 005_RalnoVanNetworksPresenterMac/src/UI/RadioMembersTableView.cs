/*
 * A view class registered for nib loading. Both constructors call Initialize, which is empty, so
 * the class adds no behavior of its own beyond NSView.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   [Register("RadioMembersTableView")]
   public class RadioMembersTableView : NSView
   {
      public RadioMembersTableView(IntPtr handle) : base(handle)
      {
         Initialize();
      }

      [Export("initWithCoder:")]
      public RadioMembersTableView(NSCoder coder) : base(coder)
      {
         Initialize();
      }

      // shared initialization code
      void Initialize()
      {
      }

      //Required for Rhino, but nothing to do.
      void ViewExtension()
      {
      }
   }
}
