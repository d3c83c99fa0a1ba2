/*
 * A controller registered as TwoGhzGroupViewController and bound to the TwoGhzGroupContentRegion
 * region, and exported for composition. The parameterless constructor loads the TwoGhzGroupView
 * nib from the main bundle. Every constructor calls an empty Initialize.
 */
using System;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Mac.Prismac;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   [Register("TwoGhzGroupViewController")]
   [RegionViewController("TwoGhzGroupContentRegion")]
   [System.ComponentModel.Composition.Export]
   public class TwoGhzGroupViewController : NSViewController
   {
      public TwoGhzGroupViewController(IntPtr handle) : base(handle)
      {
         this.Initialize();
      }

      [Export("initWithCoder:")]
      public TwoGhzGroupViewController(NSCoder coder) : base(coder)
      {
         this.Initialize();
      }

      public TwoGhzGroupViewController() : base("TwoGhzGroupView", NSBundle.MainBundle)
      {
         this.Initialize();
      }

      // shared initialization code
      private void Initialize()
      {
      }

      /// <summary>
      /// Hides the base View with a typed accessor. The cast throws if the loaded view is of
      /// another type.
      /// </summary>
      new public TwoGhzGroupView View
      {
         get
         {
            return (TwoGhzGroupView)base.View;
         }
      }
   }
}
