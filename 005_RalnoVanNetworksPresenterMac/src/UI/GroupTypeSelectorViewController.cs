using System.ComponentModel.Composition;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.WiFi.Events;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    /// <summary>
    /// MEF exports this controller under its own type; the region attribute names the content
    /// region it fills.
    /// </summary>
    [Export(typeof(GroupTypeSelectorViewController))]
    [RegionViewController("GroupTypeSelectorContentRegion")]
    [Register("GroupTypeSelectorViewController")]
    public partial class GroupTypeSelectorViewController : NSViewController
    {
        [Import]
        internal GroupTypeSelectorViewModel ItsViewModel { get; set; }

        /// <summary>
        /// Used by the native runtime when the Objective-C object already exists.
        /// </summary>
        public GroupTypeSelectorViewController(System.IntPtr handle)
            : base(handle)
        {
        }

        [Foundation.Export("initWithCoder:")]
        public GroupTypeSelectorViewController(NSCoder coder)
            : base(coder)
        {
        }

        /// <summary>
        /// Loads the view from the GroupTypeSelectorView nib in the main bundle.
        /// </summary>
        public GroupTypeSelectorViewController()
            : base("GroupTypeSelectorView", NSBundle.MainBundle)
        {
        }

        private SegmentedControlBinder binder;

        /// <summary>
        /// The nib's segmented control follows the view model's group type index, and a segment
        /// the user picks sets it.
        /// </summary>
        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            binder = new SegmentedControlBinder(GroupTypeSegmentedControl, ItsViewModel);
            binder.BindSelectedSegment(ItsViewModel.GetPropertyName(() => ItsViewModel.ItsSelectedGroupTypeIndex));
        }

        /// <summary>
        /// Releases the segmented control binder together with the controller when disposing is
        /// true; a controller whose view was never loaded has no binder.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                binder?.Dispose();
            }
            base.Dispose(disposing);
        }

        [Outlet]
        private NSSegmentedControl GroupTypeSegmentedControl { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (GroupTypeSegmentedControl != null)
            {
                GroupTypeSegmentedControl.Dispose();
                GroupTypeSegmentedControl = null;
            }
        }
    }
}
