/*
 * Adds a third "Channels" segment to the inherited group-type selector and keeps it enabled only
 * while the injected ChannelStateSynchronizer reports its channel-state flag as set. The flag is
 * read once in AwakeFromNib and again on every PropertyChanged from the synchronizer, whichever
 * property changed.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Inssider.Models;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.WiFi.Enums;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Infrastructure.ViewModels;

namespace Macssider.Controllers
{
	[RegionViewController("GroupTypeSelectorContentRegion")]
	[Export(typeof(GroupTypeSelectorViewController))]
	public class OfficeGroupTypeSelectorViewController : GroupTypeSelectorViewController
	{
		[Import]
		private ChannelStateSynchronizer itsChannelStateSynchronizer;

		public override void AwakeFromNib()
		{
			// With three segments the new one sits at index SegmentCount - 1, which is 2; the
			// label and enabled-state calls both rely on it being last.
			ItsGroupTypeSelector.SegmentCount = 3;
			ItsGroupTypeSelector.SetLabel( "Channels", ItsGroupTypeSelector.SegmentCount - 1 );
			this.View.NeedsLayout = true;

			// Applied before subscribing, so the segment starts correct even if no change event
			// ever arrives.
			SetChannelTabVisibility( itsChannelStateSynchronizer.ItsChannelStateEnabledFlag );
			itsChannelStateSynchronizer.PropertyChanged += OnChannelStateSynchronizerPropertyChanged;

			base.AwakeFromNib();
		}

		private void SetChannelTabVisibility(bool tabVisible)
		{
			ItsGroupTypeSelector.SetEnabled( tabVisible, ItsGroupTypeSelector.SegmentCount - 1 );
		}

		private void OnChannelStateSynchronizerPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			SetChannelTabVisibility( itsChannelStateSynchronizer.ItsChannelStateEnabledFlag );
		}
	}
}
