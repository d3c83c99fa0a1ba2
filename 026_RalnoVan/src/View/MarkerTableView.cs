/*
 * A WPF user control shows a table of markers, with a MarkerController set as its data context,
 * and can add that table to a report. The parameterized constructor builds the XAML first. It then
 * localizes the five column headers and creates the report data, whose user description comes from
 * a stored setting or falls back to the default text. Setting ColorScheme copies its brushes into
 * the control's resources. Taking a report snapshot stamps the time, rebuilds the table contents
 * as strings and renders the table to an image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Chrome;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Helpers;
using RalnoVan.Markers;
using RalnoVan.Model;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Interface;
using AppResources = RalnoVan.Resources.Properties.Resources;

namespace RalnoVan.View
{
	/// <summary>
	/// Interaction logic for MarkerTableView.xaml
	/// </summary>
	public partial class MarkerTableView : UserControl, RalnoVan.ReportBuilder.Interface.IReportable
	{
		#region Member Variables

		/// <summary>
		/// Assigned only by the parameterized constructor; InitializeReportData and
		/// UpdateReportDescription both read or write through it.
		/// </summary>
		private readonly IAppSettingsAccessor itsSettingsAccessor;
		private bool itsShowInAddToReportFlag;
		private RalnoVan.ReportBuilder.ReportData itsReportData;

		#endregion

		#region Dependency Properties

		public static readonly DependencyProperty ColorSchemeProperty = DependencyProperty.Register(
			nameof(ColorScheme),
			typeof(AbstractColorScheme),
			typeof(MarkerTableView),
			new FrameworkPropertyMetadata(new PropertyChangedCallback(OnColorSchemeChanged)));

		#endregion

		#region Public and Private Properties

		public AbstractColorScheme ColorScheme
		{
			get
			{
				return (AbstractColorScheme)GetValue(ColorSchemeProperty);
			}
			set
			{
				SetValue(ColorSchemeProperty, value);
			}
		}

		public bool ItsShowInAddToReportFlag
		{
			get => this.itsShowInAddToReportFlag;
			private set => itsShowInAddToReportFlag = value;
		}

		public RalnoVan.ReportBuilder.ReportData ItsReportData
		{
			get => this.itsReportData;
			private set => itsReportData = value;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Chains to the parameterless constructor so InitializeComponent runs first; the column
		/// fields that Initialize localizes exist only after that.
		/// </summary>
		public MarkerTableView(IAppSettingsAccessor settingsAccessor, MarkerController markerController)
			: this()
		{
			this.itsSettingsAccessor = settingsAccessor;
			DataContext = markerController;
			Initialize();
		}

		public MarkerTableView()
		{
			InitializeComponent();
		}

		#endregion

		private void Initialize()
		{
			LocalizeColumnHeaders();
			InitializeReportData();
		}

		private void LocalizeColumnHeaders()
		{
			FrequencyColumn.Header = LocalizedValueResolver.Localize(AppResources.MarkersTableFrequencyColumnHeader);
			CurrentColumn.Header = LocalizedValueResolver.Localize(AppResources.SensorFeatureName);
			AverageColumn.Header = LocalizedValueResolver.Localize(AppResources.avgFeature);
			MaxColumn.Header = LocalizedValueResolver.Localize(AppResources.maxFeature);
			UtilizationColumn.Header = LocalizedValueResolver.Localize(AppResources.utilizationFeature);
		}

		private void InitializeReportData()
		{
			string itsDefaultDescription = AppResources.MarkersTableDefaultDescription;
			// UpdateReportDescription writes this same key, so a saved description is read back
			// here on the next construction.
			string itsUserDescription = this.itsSettingsAccessor.ReadDefaultSetting<string>("MarkersTableUserDescription");
			string displayName = AppResources.MarkersTableDisplayName;

			// A null or empty stored description falls back to the default text, so
			// ItsUserDescription always starts with some text.
			ItsReportData = new RalnoVan.ReportBuilder.ReportData()
			{
				ItsBaseName = displayName,
				ItsTitle = displayName,
				ItsReportBlockType = ReportBlockTypeEnum.Table,
				ItsDefaultDescription = itsDefaultDescription,
				ItsUserDescription = string.IsNullOrEmpty(itsUserDescription) ? itsDefaultDescription : itsUserDescription
			};
			this.ItsShowInAddToReportFlag = true;
		}

		#region Event Handlers

		/// <summary>
		/// Static callback required by the property registration; the cast holds because the
		/// property is registered on MarkerTableView only.
		/// </summary>
		private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
			((MarkerTableView)d).ApplyColorScheme();
        }

		private void ApplyColorScheme()
		{
			// These assignments go into this control's own resource dictionary, so the brushes
			// change under these keys for this control alone.
			this.Resources["LightThemeBackgroundBrush"] = ColorScheme.ItsBackgroundBrush;
			Resources["LightThemeForegroundBrush"] = ColorScheme.ItsForegroundBrush;
			this.Resources["LightThemeSelectedRowBackgroundBrush"] = ColorScheme.ItsSelectedItemBackgroundBrush;
			this.Resources["LightThemeTraceBrush"] = ColorScheme.ItsDetailTraceBrush;
			this.Resources["LightThemeBorderBrush"] = ColorScheme.ItsBorderBrush;
		}
		#endregion

		#region IReportable Implementation

		/// <summary>
		/// Saves a snapshot of the current table view.
		/// </summary>
		public System.Drawing.Image GetCurrentViewSnapshotForReport(int width, int height)
		{
			// Starts from the time of DateTime.MinValue (midnight) so no stale time from an
			// earlier snapshot remains when no data window exists; otherwise the data window's
			// head time replaces it.
			ItsReportData.ItsTimestamp = DateTime.MinValue.ToLongTimeString();

			if (DataWindowProvider.ItsDataWindow != null)
				ItsReportData.ItsTimestamp = DataWindowProvider.ItsDataWindow.ItsHeadTime.ToLongTimeString();

			// Contents are rebuilt just before rendering so the report text matches the captured
			// image.
			ItsReportData.ItsTableContents = GetTableContents();

			return ControlHelper.ControlToSystemDrawingImage(this.MarkerTable, width, height);
		}

		/// <summary>
		/// Saves under the key InitializeReportData reads, then updates the live report data so the
		/// current report shows it without rebuilding the control.
		/// </summary>
		public void UpdateReportDescription(string userDescription)
		{
			this.itsSettingsAccessor.WriteDefaultSetting<string>("MarkersTableUserDescription", userDescription);
			ItsReportData.ItsUserDescription = userDescription;
		}

		/// <summary>
		/// Returns a header row first, then one row per marker in ItemsSource order; with no
		/// markers only the header row is returned.
		/// </summary>
		private string[][] GetTableContents()
		{
			List<string[]> result = new List<string[]>();

			// Cast<string> throws InvalidCastException if any header is not a string;
			// LocalizeColumnHeaders sets them from Localize results.
			result.Add((new object[]
				{
					FrequencyColumn.Header,
					CurrentColumn.Header, AverageColumn.Header,
					MaxColumn.Header,
					UtilizationColumn.Header
				}).Cast<string>().ToArray());

			NullableValueConverter converter = new NullableValueConverter();

			foreach (RalnoVan.Markers.Marker marker in this.MarkerTable.ItemsSource)
			{
				// Each cell goes through the same converter with a format string as parameter:
				// "n2" for frequency, current, average and max, "n0" for utilization.
				result.Add(new string[]
				{
					converter.Convert(marker.ItsFrequencyMhz, typeof(float?), "n2", System.Globalization.CultureInfo.CurrentCulture).ToString(),
					converter.Convert(marker.ItsCurrent, typeof(float?), "n2", System.Globalization.CultureInfo.CurrentCulture).ToString(),
					converter.Convert(marker.ItsAverage, typeof(float?), "n2", System.Globalization.CultureInfo.CurrentCulture).ToString(),
					converter.Convert(marker.ItsMax, typeof(float?), "n2", System.Globalization.CultureInfo.CurrentCulture).ToString(),
					converter.Convert(marker.ItsUtilization, typeof(float?), "n0", System.Globalization.CultureInfo.CurrentCulture).ToString()
				});
			}

			return result.ToArray();
		}
		#endregion
	}
}
