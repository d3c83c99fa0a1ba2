using System;

using AppKit;
using Foundation;

using RalnoVan.Infrastructure.Mac.Prismac;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    /// <summary>
    /// Exported through MEF and bound to the FiveGhzGroupContentRegion region.
    /// </summary>
    [Register ("FiveGhzGroupViewController")]
    [RegionViewController("FiveGhzGroupContentRegion")]
    [System.ComponentModel.Composition.Export]
    public class FiveGhzGroupViewController : NSViewController
    {
        #region Constructors

        // Called when created from unmanaged code
        public FiveGhzGroupViewController (IntPtr handle) : base(handle)
        {
            Initialize();
        }
        
        // Called when created directly from a XIB file
        [Export ("initWithCoder:")]
        public FiveGhzGroupViewController (NSCoder coder)
            : base(coder)
        {
            Initialize();
        }
        
        // Call to load from the XIB/NIB file
        public FiveGhzGroupViewController () : base ("FiveGhzGroupView", NSBundle.MainBundle)
        {
            Initialize ();
        }

        private void Initialize()
        {
        }

        //strongly typed view accessor
        public new FiveGhzGroupView View {
            // Cast fails if the nib's view is not a FiveGhzGroupView.
            get {
                return (FiveGhzGroupView)base.View;
            }
        }

        #endregion
    }
}
