using AppKit;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    public partial class GroupTypeSelectorViewController
    {
        /// <summary>
        /// The segmented control from the nib, for the program's selectors that add segments to it
        /// (the Office selector's channels segment).
        /// </summary>
        protected NSSegmentedControl ItsGroupTypeSelector
        {
            get { return GroupTypeSegmentedControl; }
        }
    }
}
