/*
 * Provides the Mac-side factory methods and entry points for filters whose handling lives in
 * BaseFilterSelectorsViewModel. Each Create*Tab override builds a BaseFilterTab with the given
 * title and stores the base class's remove handler for that filter kind as its remove callback.
 * Each Add*Filter method wraps the entered text in a FilterQuery built with true and passes it to
 * the base class's command handler for the same kind. The selectors controller calls the SSID, MAC
 * address, channel and signal entry points from its text fields.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using ITabElement = RalnoVan.Inssider.Interfaces.ITabElement;

namespace Inssider.Filters.Mac
{
	/// <summary>
	/// View model for filter selectors view
	/// </summary>
	[Export] // Allows class to be constructed by MEF
	public class FilterSelectorsViewModel : BaseFilterSelectorsViewModel
	{
		protected override ITabElement CreateSsidTab(String title)
		{
			return new BaseFilterTab(title) { ItsRemoveCallbackDelegate = RemoveSsidCommandHandler };
		}

		protected override ITabElement CreateMacAddressTab(String title)
		{
			return new BaseFilterTab(title) { ItsRemoveCallbackDelegate = RemoveMacCommandHandler };
		}

		protected override ITabElement CreateChannelTab(String title)
		{
			return new BaseFilterTab(title) { ItsRemoveCallbackDelegate = RemoveChannelCommandHandler };
		}

		protected override ITabElement CreateSignalTab(String title)
		{
			return new BaseFilterTab(title) { ItsRemoveCallbackDelegate = RemoveSignalCommandHandler };
		}

		protected override ITabElement CreateSecurityTab(String title)
		{
			return new BaseFilterTab(title) { ItsRemoveCallbackDelegate = RemoveSecurityCommandHandler };
		}

		protected override ITabElement CreatePhyTypeTab(String title)
		{
			// Unlike the other factories, the PhyType tab's callback is RemovePhyTypeFilter rather
			// than a Remove*CommandHandler.
			return new BaseFilterTab(title) { ItsRemoveCallbackDelegate = RemovePhyTypeFilter };
		}

		public void AddMacAddressFilter(String macAddress)
		{
			FilterQuery filter = new FilterQuery(macAddress, true);
			MacAddressFilterCommandHandler(filter); 
		}

		public void AddChannelFilter(String channel)
		{
			FilterQuery filter = new FilterQuery(channel, true);
			ChannelFilterCommandHandler(filter); 
		}

		public void AddSignalFilter(String signal)
		{
			FilterQuery filter = new FilterQuery(signal, true);
			SignalFilterCommandHandler(filter); 
		}

		public void AddSsidFilter(String ssid)
		{
			FilterQuery filter = new FilterQuery(ssid, true);
			SsidFilterCommandHandler(filter);
		}

		public void AddSecurityFilter(String security)
		{
			FilterQuery filter = new FilterQuery(security, true);
			SecurityFilterCommandHandler(filter);
		}

		public void AddPhyTypeFilter(String phyType)
		{
			FilterQuery filter = new FilterQuery(phyType, true);
			PhyTypeFilterCommandHandler(filter);
		}
	}
}
