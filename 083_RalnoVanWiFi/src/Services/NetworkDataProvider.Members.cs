using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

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

		private void UpdateEssidNetworks(ApStoreEventArgs args)
		{
			lock (ItsEssidGroupLock)
			{
				this.ItsEssidStore.NetworkDataGroups = this.FilterAndSetHarmony(this.ItsEssidStore.CreateNetworkDataGroups());
			}
		}

		private void UpdateRadioNetworks(ApStoreEventArgs args)
		{
			lock (ItsRadioGroupLock)
			{
				this.ItsRadioStore.NetworkDataGroups = this.FilterAndSetHarmony(this.ItsRadioStore.CreateNetworkDataGroups());
			}
		}

		private List<INetworkDataGroup> FilterAndSetHarmony(List<INetworkDataGroup> groups)
		{
			List<INetworkDataGroup> filtered = this.ItsNetworkDataGroupFilterService.Filter(groups).ToList();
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
