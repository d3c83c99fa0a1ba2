/*
 * Controller for the TwoGhzView nib, built on BottomNetworkViewController and exported for
 * composition. It adds no behaviour of its own beyond exposing View as a TwoGhzView.
 */
using System.ComponentModel.Composition;
using Foundation;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    [Export]
    [Register("TwoGhzViewController")]
    public class TwoGhzViewController : BottomNetworkViewController
    {
        #region Initialization

        public TwoGhzViewController(System.IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Foundation.Export("initWithCoder:")]
        public TwoGhzViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public TwoGhzViewController()
            : base("TwoGhzView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Empty. Each of the three constructors calls it, so setup added here runs however the
        /// controller is created.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion

        #region Getters and Setters
        /// <summary>
        /// Casts the base view, so reading it throws InvalidCastException if the loaded view is not
        /// a TwoGhzView. A null base view yields null.
        /// </summary>
        public new TwoGhzView View
        {
            get { return (TwoGhzView)base.View; }
        }
        #endregion
    }
}
