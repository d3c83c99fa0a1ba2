using System;
using AppKit;
using CoreGraphics;
using Foundation;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   /// <summary>
   /// Native view registered under this name; it has no behaviour of its own.
   /// </summary>
   [Register("GroupTypeSelectorView")]
   public class GroupTypeSelectorView : NSView
   {
      public GroupTypeSelectorView(IntPtr handle) : base(handle)
      {
         Initialize();
      }

      [Export("initWithCoder:")]
      public GroupTypeSelectorView(NSCoder coder) : base(coder)
      {
         Initialize();
      }

      // shared initialization code
      void Initialize()
      {
      }

      /// <summary>
      /// Method that needs to be implemented for Rhino.
      /// </summary>
      void RadioContainerViewController() { }    
   }
}
