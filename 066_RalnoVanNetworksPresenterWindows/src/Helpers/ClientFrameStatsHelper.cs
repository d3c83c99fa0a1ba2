namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using RalnoVan.NetworksPresenter.Windows.ViewModels;

    /// <summary>
    /// Working with the display of client packet stats.
    /// </summary>
    [Export]
    public class ClientFrameStatsHelper
    {
        private static ObservableCollection<FrameTypeStatsViewModel> _myClientFrameStats;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientFrameStatsHelper"/> class.
        /// </summary>
        /// <param name="clientDetailsViewModel">The view model for client details.</param>
        [ImportingConstructor]
        public ClientFrameStatsHelper(ClientDetailsViewModel clientDetailsViewModel)
        {
            if (clientDetailsViewModel != null)
            {
                _myClientFrameStats = clientDetailsViewModel.ItsFrameTypeStatsCollection;
            }
        }

        /// <summary>
        /// Finds the frame type stats of a category.
        /// </summary>
        /// <param name="level">0 if category; 1 if frame type.</param>
        /// <param name="category">The name of the category.</param>
        /// <returns>The stats of the category or null if not found.</returns>
        public static FrameTypeStatsViewModel GetFrameTypeStatsFromString(int level, string category)
        {
            if (_myClientFrameStats == null)
            {
                return null;
            }

            return level == 0 ? _myClientFrameStats.FirstOrDefault(a => a.ItsFrameSubtypeString == category) : null;
        }
    }
}
