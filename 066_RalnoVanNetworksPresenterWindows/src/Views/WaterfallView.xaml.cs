/*
 * A composed view that receives three band-specific waterfall view models and hands each to its
 * matching child view. The constructor builds the child views first; composition then fills the
 * fields and calls OnImportsSatisfied.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class WaterfallView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private TwoGhzWaterfallViewModel TwoGhzViewModel;

        [Import]
        private FiveGhzWaterfallViewModel FiveGhzViewModel;

        [Import]
        private SixGhzWaterfallViewModel SixGhzViewModel;

        public WaterfallView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The imported fields are still null during the constructor, so the DataContext
        /// assignments wait until composition has set them.
        /// </summary>
        public void OnImportsSatisfied()
        {
            twoGhzWaterfallView.DataContext = TwoGhzViewModel;
            fiveGhzWaterfallView.DataContext = FiveGhzViewModel;
            sixGhzWaterfallView.DataContext = SixGhzViewModel;
        }
    }
}
