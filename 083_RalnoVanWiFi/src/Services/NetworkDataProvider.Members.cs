using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
	public partial class NetworkDataProvider
	{
		/// <summary>
		/// Group colors, handed out in group order and repeated when there are more groups.
		/// </summary>
		private static readonly Color[] ItsGroupPalette =
		{
			Color.FromRgb(0x1F, 0x77, 0xB4), Color.FromRgb(0xFF, 0x7F, 0x0E), Color.FromRgb(0x2C, 0xA0, 0x2C),
			Color.FromRgb(0xD6, 0x27, 0x28), Color.FromRgb(0x94, 0x67, 0xBD), Color.FromRgb(0x8C, 0x56, 0x4B),
			Color.FromRgb(0xE3, 0x77, 0xC2), Color.FromRgb(0x17, 0xBE, 0xCF)
		};

		[ImportingConstructor]
		public NetworkDataProvider(IEventAggregator eventAggregator)
		{
			this.ItsEventAggregator = eventAggregator;
			this.ItsDataModifiers = new List<INetworkDataModifier>();
		}

		/// <summary>
		/// A change of filters rebuilds the groups from what the stores hold.
		/// </summary>
		private void UpdateNetworkData(object sender, EventArgs e)
		{
			this.UpdateNetworkData((ApStoreEventArgs)null);
		}

		/// <summary>
		/// Group counts of the last update before the filters were applied.
		/// </summary>
		private int ItsEssidGroupFullCount;
		private int ItsRadioGroupFullCount;

		private void UpdateEssidNetworks(ApStoreEventArgs args)
		{
			lock (ItsEssidGroupLock)
			{
				List<INetworkDataGroup> groups = this.ItsEssidStore.CreateNetworkDataGroups();
				this.ItsEssidGroupFullCount = groups.Count;
				this.ItsEssidStore.NetworkDataGroups = this.FilterAndSetHarmony(groups);
			}
		}

		private void UpdateRadioNetworks(ApStoreEventArgs args)
		{
			lock (ItsRadioGroupLock)
			{
				List<INetworkDataGroup> groups = this.ItsRadioStore.CreateNetworkDataGroups();
				this.ItsRadioGroupFullCount = groups.Count;
				this.ItsRadioStore.NetworkDataGroups = this.FilterAndSetHarmony(groups);
			}
		}

		/// <summary>
		/// Hands the filtered groups of the selected group type, and their count before filtering,
		/// to the group tables.
		/// </summary>
		private void PublishSelectedTypeGroups()
		{
			bool radio = this.ItsSelectedGroupType == GroupType.Radio;
			List<INetworkDataGroup> groups = radio ? this.GetAllRadioGroups() : this.GetAllEssidGroups();
			int fullCount = radio ? this.ItsRadioGroupFullCount : this.ItsEssidGroupFullCount;
			this.ItsEventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Publish(new NetworkDataGroupCollectionInfo(groups, (uint)fullCount));
		}

		private List<INetworkDataGroup> FilterAndSetHarmony(List<INetworkDataGroup> groups)
		{
			List<INetworkDataGroup> filtered = (this.ItsNetworkDataGroupFilterService == null ? groups : this.ItsNetworkDataGroupFilterService.Filter(groups)).ToList();
			foreach (INetworkDataGroup group in filtered)
			{
				group.SetHarmonyInfo(filtered);
			}
			return filtered;
		}

		/// <summary>
		/// Enabled modifiers run in priority order, each on the previous one's result.
		/// </summary>
		private void ApplyModifiers()
		{
			foreach (INetworkDataModifier modifier in this.ItsDataModifiers.Where(m => m.ItsEnabledFlag).OrderBy(m => m.ItsPriorityOrder))
			{
				lock (ItsEssidGroupLock)
				{
					this.ItsEssidStore.NetworkDataGroups = modifier.Modify(this.ItsEssidStore.NetworkDataGroups).ToList();
				}
				lock (ItsRadioGroupLock)
				{
					this.ItsRadioStore.NetworkDataGroups = modifier.Modify(this.ItsRadioStore.NetworkDataGroups).ToList();
				}
			}
		}

		private void ApplyColors()
		{
			List<INetworkDataGroup> essidGroups = this.GetAllEssidGroups();
			for (int i = 0; i < essidGroups.Count; i++)
			{
				essidGroups[i].ItsColor = ItsGroupPalette[i % ItsGroupPalette.Length];
			}
			List<INetworkDataGroup> radioGroups = this.GetAllRadioGroups();
			for (int i = 0; i < radioGroups.Count; i++)
			{
				radioGroups[i].ItsColor = ItsGroupPalette[i % ItsGroupPalette.Length];
			}
		}
	}
}
