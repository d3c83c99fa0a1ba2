/*
 * Shows a graph beside a list in a grid split by a draggable splitter, and supplies an image block
 * for reports. The constructor resolves the settings accessor and builds the report data before
 * the XAML content is created. The user description and the column widths are stored through that
 * accessor. On load, saved star widths for columns 0 and 2 are restored, and a finished splitter
 * drag writes them back. A report snapshot stamps the data window's head time and then renders the
 * control to an image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Ninject;
using RalnoVan.Constant;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Model;
using RalnoVan.ReportBuilder;
using RalnoVan.ReportBuilder.Interface;

namespace RalnoVan.View
{
	public partial class NetworksGraphView : UserControl, RalnoVan.ReportBuilder.Interface.IReportable
	{
		private IAppSettingsAccessor _appSettingsAccessor;

		private bool _showInAddToReportFlag;

		private RalnoVan.ReportBuilder.ReportData _reportData;

		public bool ItsShowInAddToReportFlag
		{
            get { return _showInAddToReportFlag; }
            private set { _showInAddToReportFlag = value; }
		}

		public RalnoVan.ReportBuilder.ReportData ItsReportData
		{
			get
			{
				return this._reportData;
			}
			private set
			{
				this._reportData = value;
			}
		}

		public NetworksGraphView()
		{
			// The accessor must exist before InitializeReportData, which reads the stored user
			// description through it.
			this.ResolveDependencies();
			InitializeComponent();
		}

		private void ResolveDependencies()
		{
			this._appSettingsAccessor = DependencyInjection.Instance.ItsKernel.Get<IAppSettingsAccessor>(Array.Empty<Ninject.Parameters.IParameter>());
			this.InitializeReportData();
		}

		private void InitializeReportData()
		{
			string displayName = RalnoVan.Resources.Properties.Resources.WifiGraphDisplayName;
			RalnoVan.ReportBuilder.ReportData reportData = new RalnoVan.ReportBuilder.ReportData()
			{
				ItsBaseName = displayName,
				ItsTitle = displayName,
				ItsReportBlockType = ReportBuilder.Enum.ReportBlockTypeEnum.Image,
				ItsTimestamp = DateTime.MinValue.ToLongDateString(),
				ItsDefaultDescription = RalnoVan.Resources.Properties.Resources.WifiGraphViewDefaultDescription
			};
			string userDescription = this._appSettingsAccessor.ReadDefaultSetting<string>("WifiGraphViewUserDescription");
			// A null or empty stored description falls back to the default description from
			// resources.
			if (!string.IsNullOrEmpty(userDescription))
			{
				reportData.ItsUserDescription = userDescription;
			}
			else
			{
				reportData.ItsUserDescription = reportData.ItsDefaultDescription;
			}
			this.ItsReportData = reportData;
			// Marks this view as offered in the add-to-report choices.
			this.ItsShowInAddToReportFlag = true;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			double graphWidth = this._appSettingsAccessor.ReadDefaultSetting<double>(PreferenceKeys.DRAG_CONTROL_GRAPH_WIDTH);
			double listWidth = this._appSettingsAccessor.ReadDefaultSetting<double>("DragControlWifiListWidth");
			// A stored 0 counts as unset, and both widths must be set or the XAML widths stay.
			// Stored 3 and 1 give columns 0 and 2 a 3:1 share of the star space.
			if (graphWidth != 0 && listWidth != 0)
			{
				this._networksGraphGrid.ColumnDefinitions[0].Width = new GridLength(graphWidth, System.Windows.GridUnitType.Star);
				this._networksGraphGrid.ColumnDefinitions[2].Width = new GridLength(listWidth, System.Windows.GridUnitType.Star);
			}
		}

		private void OnSplitterDragCompleted(object sender, DragCompletedEventArgs e)
		{
			// Only the numeric values of columns 0 and 2 are stored; OnLoaded reads them back as
			// star weights.
			this._appSettingsAccessor.WriteDefaultSetting<double>(PreferenceKeys.DRAG_CONTROL_GRAPH_WIDTH, this._networksGraphGrid.ColumnDefinitions[0].Width.Value);
			this._appSettingsAccessor.WriteDefaultSetting<double>("DragControlWifiListWidth", this._networksGraphGrid.ColumnDefinitions[2].Width.Value);
		}

		public System.Drawing.Image GetCurrentViewSnapshotForReport(int width, int height)
		{
			// Without a data window the timestamp is the time text of DateTime.MinValue; otherwise
			// it is the data window's head time.
			this.ItsReportData.ItsTimestamp = DateTime.MinValue.ToLongTimeString();
			if (DataWindowProvider.ItsDataWindow != null)
			{
				this.ItsReportData.ItsTimestamp = DataWindowProvider.ItsDataWindow.ItsHeadTime.ToLongTimeString();
			}
			return ControlHelper.ControlToSystemDrawingImage(this, width, height);
		}

		public void UpdateReportDescription(string userDescription)
		{
			// Persisting the text lets InitializeReportData use it the next time this view is
			// constructed.
			this._appSettingsAccessor.WriteDefaultSetting<string>("WifiGraphViewUserDescription", userDescription);
			this.ItsReportData.ItsUserDescription = userDescription;
		}

	}
}
