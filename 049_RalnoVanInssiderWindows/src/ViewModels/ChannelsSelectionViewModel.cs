using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;

namespace RalnoVan.Inssider.Windows.ViewModels
{
	/// <summary>
	/// View model of the channels selection panel: the panel shows while ItsShowChannelsSelectionViewFlag is set, which a
	/// request for the view (Tools > Channels Selection) sets. Its 2.4, 5 and 6 GHz buttons hold the channels of their band
	/// that the capture devices support (a band with none is not supported); choosing a button selects its band or leaves
	/// it out, and the channels of the selected bands go to the scan (ChannelsToScanListUpdatedEvent) and, as far as the
	/// setting's channel numbers name them (2.4 and 5 GHz), into the selected channels setting the scan reads.
	/// </summary>
	[Export]
	public class ChannelsSelectionViewModel : NotificationObject
	{
		private const string SelectedChannelsSettingKey = "currentSelectedChannels";
		private readonly IEventAggregator _eventAggregator;
		private readonly IAppSettingsAccessor _appSettingsAccessor;
		private readonly ICaptureHandler _captureHandler;
		private readonly Dictionary<ChannelsSelectionViewButtonModel, ChannelBand> _bands;
		private bool _itsShowChannelsSelectionViewFlag;

		[ImportingConstructor]
		public ChannelsSelectionViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor, ICaptureHandler captureHandler)
		{
			_eventAggregator = eventAggregator;
			_appSettingsAccessor = appSettingsAccessor;
			_captureHandler = captureHandler;
			ItsTwoFourGHzButton = new ChannelsSelectionViewButtonModel("2.4 GHz");
			ItsFiveGHzButton = new ChannelsSelectionViewButtonModel("5 GHz");
			ItsSixGHzButton = new ChannelsSelectionViewButtonModel("6 GHz");
			_bands = new Dictionary<ChannelsSelectionViewButtonModel, ChannelBand>
			{
				{ ItsTwoFourGHzButton, ChannelBand.TwoPointFourGHz }, { ItsFiveGHzButton, ChannelBand.FiveGHz }, { ItsSixGHzButton, ChannelBand.SixGHz }
			};
			ItsSelectBandCommand = new DelegateCommand<ChannelsSelectionViewButtonModel>(SelectBand, button => button != null && button.ItsSupportedFlag);
			eventAggregator.GetEvent<ChannelsSelectionViewRequestEvent>().Subscribe(request => ItsShowChannelsSelectionViewFlag = true, true);
			eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>().Subscribe(adapters => ShowSupportedChannels(), true);
			ShowSupportedChannels();
		}

		public bool ItsShowChannelsSelectionViewFlag
		{
			get { return _itsShowChannelsSelectionViewFlag; }
			set
			{
				if (_itsShowChannelsSelectionViewFlag == value)
					return;
				_itsShowChannelsSelectionViewFlag = value;
				RaisePropertyChanged(() => ItsShowChannelsSelectionViewFlag);
			}
		}

		public ChannelsSelectionViewButtonModel ItsTwoFourGHzButton { get; }

		public ChannelsSelectionViewButtonModel ItsFiveGHzButton { get; }

		public ChannelsSelectionViewButtonModel ItsSixGHzButton { get; }

		public DelegateCommand<ChannelsSelectionViewButtonModel> ItsSelectBandCommand { get; }

		/// <summary>
		/// Each band's supported channels; a band is selected while the setting holds one of its channels, or holds none.
		/// </summary>
		private void ShowSupportedChannels()
		{
			HashSet<Channel> supported = _captureHandler.ItsSupportedChannels;
			List<string> selected = _appSettingsAccessor.ReadDefaultSetting<List<string>>(SelectedChannelsSettingKey);
			foreach (KeyValuePair<ChannelsSelectionViewButtonModel, ChannelBand> band in _bands)
			{
				band.Key.ItsChannels = supported.Where(channel => channel.Band == band.Value).Select(channel => channel.ChannelNumber).OrderBy(number => number).ToList();
				band.Key.ItsSupportedFlag = band.Key.ItsChannels.Count > 0;
				band.Key.ItsSelectedFlag = band.Key.ItsSupportedFlag && (selected == null || band.Key.ItsChannels.Any(number => selected.Contains(number.ToString())));
			}
			ItsSelectBandCommand?.RaiseCanExecuteChanged();
		}

		private void SelectBand(ChannelsSelectionViewButtonModel button)
		{
			button.ItsSelectedFlag = !button.ItsSelectedFlag;
			List<Channel> channels = _bands.Where(band => band.Key.ItsSelectedFlag)
				.SelectMany(band => band.Key.ItsChannels.Select(number => Channel.GetChannel(number, band.Value))).ToList();
			_appSettingsAccessor.WriteDefaultSetting(SelectedChannelsSettingKey,
				channels.Where(channel => channel.Band != ChannelBand.SixGHz).Select(channel => channel.ChannelNumber.ToString()).ToList());
			_eventAggregator.GetEvent<ChannelsToScanListUpdatedEvent>().Publish(channels);
		}
	}
}
