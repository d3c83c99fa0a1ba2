/*
 * Radio summary controller that turns summary items into drill-down links. After the nib loads it
 * shows the co-channel and overlapping link buttons and wires all four link buttons to handlers
 * that navigate through the lazily created DrillDownHelper. Channel links go to a channel group;
 * radio links go to the strongest data group with GroupType.Access. Each time a summary is
 * selected, it works out whether the channel and recommended-channel targets can be drilled into,
 * and hides those two buttons when they can't. Dispose detaches the same four handlers.
 */
using System;
using System.ComponentModel.Composition;
using AppKit;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Mac.Controllers
{
    [Export(typeof(SummaryViewController))]
    [RegionViewController("RadioSummaryContentRegion")]
    public class OfficeSummaryViewController : SummaryViewController
    {
        #region Fields
        [Import]
        private Lazy<DrillDownHelper> _drillDownHelper;
        #endregion

        public override void AwakeFromNib()
        {
            // This runs before base.AwakeFromNib, so the buttons are already visible and handled
            // when the base class's own nib setup runs.
            ItsCoChannelRadioLinkBtn.Hidden = false;
            ItsOverlappingRadioLinkBtn.Hidden = false;
            AttachDrillDownHandlers();
            base.AwakeFromNib();
        }		

        #region Drill Down Methods
        private void AttachDrillDownHandlers()
        {
            ItsChannelLinkBtn.Activated += _showChannelDrillDown;
            ItsRecommendedRadioLinkBtn.Activated += _showRecommendedChannelDrillDown;
            ItsCoChannelRadioLinkBtn.Activated += _showCoChannelDrillDown;
            ItsOverlappingRadioLinkBtn.Activated += _showOverlappingDrillDown;
        }

        private void _showChannelDrillDown(object e, EventArgs a)
        {
            // Clicks before any summary is set do nothing.
            if (_radioSummaryInfo != null)
            {
                _drillDownHelper.Value.DrillDownToChannelGroup(_radioSummaryInfo.ItsChannel);
            }
        }

        private void _showRecommendedChannelDrillDown(object e, EventArgs a)
        {
            if (_radioSummaryInfo != null)
            {
                _drillDownHelper.Value.DrillDownToChannelGroup(_radioSummaryInfo.ItsRecommendedChannel);
            }
        }

        private void _showCoChannelDrillDown(object e, EventArgs a)
        {
            if (_radioSummaryInfo != null)
            {
                _drillDownHelper.Value.DrillDownToNetworkDataGroup(_radioSummaryInfo.ItsCoChannelRadio.ItsStrongestDataGroup, GroupType.Access);
            }
        }

        private void _showOverlappingDrillDown(object e, EventArgs a)
        {
            if (_radioSummaryInfo != null)
            {
                _drillDownHelper.Value.DrillDownToNetworkDataGroup(_radioSummaryInfo.ItsOverlappingRadio.ItsStrongestDataGroup, GroupType.Access);
            }
        }
        #endregion

        protected override void UpdateSelectedSummaryInfo(RadioSummaryInfo summaryInfo)
        {
            // The base update runs first. The two validity flags are then written into summaryInfo
            // itself, and the buttons follow them; for example, a channel that can't be drilled
            // into gets a hidden channel link.
            base.UpdateSelectedSummaryInfo(summaryInfo);
            summaryInfo.ItsChannelLinkValidFlag = _drillDownHelper.Value.CanDrillDownToChannelGroup(summaryInfo.ItsChannel);
            summaryInfo.ItsRecommendedChannelLinkValidFlag = _drillDownHelper.Value.CanDrillDownToChannelGroup(summaryInfo.ItsRecommendedChannel);
            ItsChannelLinkBtn.Hidden = !summaryInfo.ItsChannelLinkValidFlag;
            ItsRecommendedRadioLinkBtn.Hidden = !summaryInfo.ItsRecommendedChannelLinkValidFlag;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ItsChannelLinkBtn.Activated -= _showChannelDrillDown;
                ItsRecommendedRadioLinkBtn.Activated -= _showRecommendedChannelDrillDown;
                ItsCoChannelRadioLinkBtn.Activated -= _showCoChannelDrillDown;
                ItsOverlappingRadioLinkBtn.Activated -= _showOverlappingDrillDown;
            }

            base.Dispose(disposing);
        }
    }
}
