/*
 * A WPF view, exported through MEF, that shows a client's details. It receives four view models by
 * import and, once they are all set, binds itself and three child areas to them. It also colors
 * the segments of a sunburst chart as they are created: the innermost ring by frame type, the
 * second ring by frame subtype, and deeper rings with the application background.
 */
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using Syncfusion.UI.Xaml.SunburstChart;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.NetworksPresenter.Windows.Services;
using System.Windows.Media;
using RalnoVan.Chrome;
using StaticColorService = RalnoVan.NetworksPresenter.Windows.Services.StaticColorService;

namespace RalnoVan.NetworksPresenter.Windows.Views {
	/// <summary>
	/// Interaction logic for ClientDetailsView.xaml
	/// </summary>
	[Export]
	public partial class ClientDetailsView : UserControl, IPartImportsSatisfiedNotification
    {
		[Import]
		ClientDetailsViewModel ViewModel;
		[Import]
		ClientEventsViewModel ClientEventsViewModel;
		[Import]
		PacketsFlowViewModel packetsFlowViewModel;
		[Import]
		SearchViewModel searchViewModel;
		/// <summary>
		/// Built once, frozen, and shared by every segment that gets no ring-specific color.
		/// </summary>
		readonly SolidColorBrush BackgroundUnspecified;

		public ClientDetailsView()
		{
			InitializeComponent();

			BackgroundUnspecified = ColorExtensions.ToBrush((Color)Application.Current.Resources["_applicationBackgroundColor"]);
			// Freezing makes the brush unmodifiable, so WPF can share it across segments without
			// change tracking.
			BackgroundUnspecified.Freeze();
		}

		public void OnImportsSatisfied()
		{
			// All the imports are initialized before OnImportsSatisfied is called
			DataContext = ViewModel;
			// Setting these explicitly overrides the DataContext the child areas would otherwise
			// inherit from this view.
			SearchBox.DataContext = searchViewModel;
			PacketsFlowViewPane.DataContext = packetsFlowViewModel;
			ClientEventsViewPane.DataContext = ClientEventsViewModel;
		}

		private void myChart_SegmentCreated(object sender, SunburstSegmentCreatedEventArgs e)
		{
			var segment = e.Segment;
			var legend = segment.Label as string;

			// Segments whose label is not a string keep the chart's own coloring.
			if (legend == null)
				return;

			// Deeper rings keep this background, because only levels 0 and 1 replace it below.
			segment.Background = BackgroundUnspecified;

			if (segment.CurrentLevel == 0)
			{
				segment.Background = ColorExtensions.ToBrush(StaticColorService.GetColorForFrameType(legend));
				return;
			}

			if (segment.CurrentLevel != 1)
				return;

			// The level-1 color comes from the frame type found in this segment's stats, not from
			// the label text used at level 0.
			var frameTypeStats = TreepieHelper.GetFrameTypeStatsFromString(segment, false);
			segment.Background = ColorExtensions.ToBrush(StaticColorService.GetColorForFrameSubtype(frameTypeStats.ItsFrameType));
		}
	}
}
