/*
 * Provides the summary for the selected radio and two persisted collapse flags. The flags are read
 * from app settings once, in the constructor, each under its own key. The summary is rebuilt by
 * ShowSelectedRadioSummary whenever the selected data group changes or data is updated, and both
 * events are handled on the UI thread.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
  [Export]
	public class GroupSummaryViewModel : NotificationObject
	{
		protected readonly IEventAggregator _eventAggregator;
		private readonly NetworkDataProvider _networkDataProvider;
		protected readonly ChannelRecommender _channelRecommender;
		private GroupType _selectedGroupType;
    /// <summary>
    /// Plain field-backed property; setting it raises no change notification.
    /// </summary>
    public GroupType ItsSelectedGroupType
    {
      get { return _selectedGroupType; }
      set { _selectedGroupType = value; }
    }
		public RadioSummaryInfo ItsSummaryInfo { get; set; }
		private readonly IAppSettingsAccessor _appSettings;

		private const string OVERLAPPING_SUMMARY_COLLAPSED = "overlappingSummaryCollapsed";

		public bool ItsOverlappingSummaryCollapsedFlag { get; private set; }

		private const string COCHANNEL_SUMMARY_COLLAPSED = "coChannelSummaryCollapsed";

		public bool ItsCoChannelSummaryCollapsedFlag { get; private set; }

		[ImportingConstructor]
		public GroupSummaryViewModel(IEventAggregator eventAggregator, NetworkDataProvider networkDataProvider,
			ChannelRecommender channelRecommender, IAppSettingsAccessor appSettings)
		{
			_eventAggregator = eventAggregator;
			_networkDataProvider = networkDataProvider;
			_channelRecommender = channelRecommender;
			_appSettings = appSettings;
			// Read once; with private setters, later changes to these settings are not picked up
			// here.
			ItsOverlappingSummaryCollapsedFlag = _appSettings.ReadDefaultSetting<bool>(OVERLAPPING_SUMMARY_COLLAPSED);
			ItsCoChannelSummaryCollapsedFlag = _appSettings.ReadDefaultSetting<bool>(COCHANNEL_SUMMARY_COLLAPSED);
			// The true argument keeps both subscriptions alive through strong references for as
			// long as the aggregator lives.
			_eventAggregator.GetEvent<SelectedDataGroupChangedEvent>().Subscribe(args => ShowSelectedRadioSummary(), ThreadOption.UIThread, true);
			_eventAggregator.GetEvent<DataUpdatedEvent>().Subscribe(args => ShowSelectedRadioSummary(), ThreadOption.UIThread, true);
		}

		/// <summary>
		/// The summary is the selected radio's, made afresh at each selection and data update; with no radio
		/// selected there is none.
		/// </summary>
		private void ShowSelectedRadioSummary()
		{
			// The as cast gives null both when nothing is selected and when the selected group's
			// current group is not a RadioGroup, so both cases clear the summary.
			var radio = _networkDataProvider.ItsSelectedGroupViewModel?.ItsCurrentGroup as RadioGroup;
			// A new RadioSummaryInfo is built each time, even for the same radio, so the
			// notification below always carries a fresh object.
			ItsSummaryInfo = radio == null ? null : new RadioSummaryInfo(radio, _channelRecommender);
			RaisePropertyChanged(() => ItsSummaryInfo);
		}
	}
}
