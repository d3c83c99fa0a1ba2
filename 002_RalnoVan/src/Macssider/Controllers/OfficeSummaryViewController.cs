/*
 * Extends the inherited radio summary view so its link buttons drill down into other groupings
 * through a lazily imported DrillDownHelper. AwakeFromNib unhides the co-channel and overlapping
 * buttons and wires all four Activated handlers before the base setup runs; each handler does
 * nothing while _radioSummaryInfo is null. Whenever the shown summary changes, the helper decides
 * whether the channel and recommended-channel targets can be drilled into, and those two buttons
 * are hidden when it cannot. Dispose detaches the same four handlers when disposing is true.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.Inssider.Models;
using RalnoVan.WiFi.Enums;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Office.Extensions;

namespace Macssider.Controllers
{
	[RegionViewController("RadioSummaryContentRegion")]
	[Export(typeof(SummaryViewController))]
	public class OfficeSummaryViewController : SummaryViewController
	{
		/// <summary>
		/// Lazy, so the helper is created only on first use, from a click or a summary update.
		/// </summary>
		[Import]
		private Lazy<DrillDownHelper> itsDrillDownHelper;

		public override void AwakeFromNib()
		{
			ItsCoChannelRadioLinkBtn.Hidden = false;
			ItsOverlappingRadioLinkBtn.Hidden = false;

			BuildEventHandlers();
			
			base.AwakeFromNib();
		}

		private void BuildEventHandlers()
		{
			ItsChannelLinkBtn.Activated += OnItsChannelLinkBtnClick;
			ItsRecommendedRadioLinkBtn.Activated += OnItsRecommendedRadioLinkBtnClick;
			ItsCoChannelRadioLinkBtn.Activated += OnItsCoChannelRadioLinkBtnClick;
			ItsOverlappingRadioLinkBtn.Activated += OnItsOverlappingRadioLinkBtnClick;
		}

		private void OnItsChannelLinkBtnClick(object sender, EventArgs e)
		{
			if (_radioSummaryInfo != null)
			{
				itsDrillDownHelper.Value.DrillDownToChannelGroup(_radioSummaryInfo.ItsChannel);
			}
		}

		private void OnItsRecommendedRadioLinkBtnClick(object sender, EventArgs e)
		{
			if (_radioSummaryInfo != null)
			{
				itsDrillDownHelper.Value.DrillDownToChannelGroup(_radioSummaryInfo.ItsRecommendedChannel);
			}
		}

		private void OnItsCoChannelRadioLinkBtnClick(object sender, EventArgs e)
		{
			if (_radioSummaryInfo != null)
			{
				// Co-channel and overlapping buttons open the strongest data group of that radio
				// grouped by SSID; unlike the channel buttons, their visibility is not tied to a
				// drill-down check.
				itsDrillDownHelper.Value.DrillDownToNetworkDataGroup(_radioSummaryInfo.ItsCoChannelRadio.ItsStrongestDataGroup, GroupType.SSID);
			}
		}

		private void OnItsOverlappingRadioLinkBtnClick(object sender, EventArgs e)
		{
			if (_radioSummaryInfo != null)
			{
				itsDrillDownHelper.Value.DrillDownToNetworkDataGroup(_radioSummaryInfo.ItsOverlappingRadio.ItsStrongestDataGroup, GroupType.SSID);
			}
		}

		protected override void UpdateSelectedSummaryInfo(RadioSummaryInfo summaryInfo)
		{
			base.UpdateSelectedSummaryInfo (summaryInfo);

			// The results are stored on the summary object itself as well as used to hide the
			// buttons below.
			summaryInfo.ItsChannelLinkValidFlag = itsDrillDownHelper.Value.CanDrillDownToChannelGroup(summaryInfo.ItsChannel);
			summaryInfo.ItsRecommendedChannelLinkValidFlag = itsDrillDownHelper.Value.CanDrillDownToChannelGroup(summaryInfo.ItsRecommendedChannel);
			
			ItsChannelLinkBtn.Hidden = !summaryInfo.ItsChannelLinkValidFlag;		
			ItsRecommendedRadioLinkBtn.Hidden = !summaryInfo.ItsRecommendedChannelLinkValidFlag;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ItsChannelLinkBtn.Activated -= OnItsChannelLinkBtnClick;
				ItsRecommendedRadioLinkBtn.Activated -= OnItsRecommendedRadioLinkBtnClick;
				ItsCoChannelRadioLinkBtn.Activated -= OnItsCoChannelRadioLinkBtnClick;
				ItsOverlappingRadioLinkBtn.Activated -= OnItsOverlappingRadioLinkBtnClick;
			}

			base.Dispose(disposing);
		}
	}
}
