/*
 * Shows a summary of the selected radio group, with optional panels for an overlapping radio and a
 * co-channel radio, and refreshes them only while details are visible. Once composition imports
 * are satisfied it listens for details visibility. Showing details subscribes to data-group
 * updates on the UI thread and refreshes at once, and hiding them unsubscribes. Each refresh
 * builds a RadioSummaryInfo from the provider's selected radio group and the channel recommender,
 * fills the text fields, then shows or hides the two panels and resizes the view through layout
 * constraints. AwakeFromNib must run before any refresh, because it records the baselines every
 * resize starts from.
 */
using System;
using System.ComponentModel.Composition;
using AppKit;
using CoreGraphics;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.NetworksPresenter.Mac.Events;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using ExportAttribute = Foundation.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    [Register("SummaryViewController")]
    public class SummaryViewController : NSViewController, IPartImportsSatisfiedNotification
    {

        #region Fields

        [Import]
        private IEventAggregator _eventAggregator;

        [Import]
        private NetworkDataProvider _provider;

        [Import]
        private ChannelRecommender _channelRecommender;

        /// <summary>
        /// Constraint constants as loaded from the nib, read in AwakeFromNib before anything
        /// changes them. Every resize starts again from these values, so repeated refreshes do not
        /// keep shrinking the view.
        /// </summary>
        private nfloat yViewHeight;
        private nfloat yLabelHeight;
        /// <summary>
        /// Frames the two SSID text fields have in the nib, used as their position when no
        /// connected icon is shown. _viewAdjustingTask always offsets from these saved frames, not
        /// from the current ones, so the fields never drift.
        /// </summary>
        private CGRect _radioOverlappingFrameHiddenPosition;
        private CGRect _radioCoChannelFrameHiddenPosition;
        /// <summary>
        /// Replaced each time details become visible. It is passed to Unsubscribe when details are
        /// hidden and in Dispose.
        /// </summary>
        private SubscriptionToken networkGroupSelectionSubscriptionToken;
        /// <summary>
        /// Latest summary for the selected radio. It is rebuilt on every refresh, and only when the
        /// selected group is a RadioGroup.
        /// </summary>
        protected RadioSummaryInfo _radioSummaryInfo;
        #endregion

        #region Properties

        /// <summary>
        /// These wrap the private link-button outlets for other code. They return null before the
        /// nib is loaded and after ReleaseDesignerOutlets has run.
        /// </summary>
        protected NSButton ItsCoChannelRadioLinkBtn { get { return CoChannelRadioLinkBtn; } }

        public NSButton ItsChannelLinkBtn { get { return ChannelLinkBtn; } }

        public NSButton ItsOverlappingRadioLinkBtn { get { return OverlappingRadioLinkBtn; } }

        public NSButton ItsRecommendedRadioLinkBtn { get { return RecommendedRadioLinkBtn; } }

        #endregion

        #region Initialization

        public SummaryViewController(IntPtr handle)
            : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public SummaryViewController(NSCoder coder)
            : base(coder)
        {
        }

        /// <summary>
        /// Loads the SummaryView nib from the main bundle, which leads to AwakeFromNib recording
        /// the layout baselines.
        /// </summary>
        public SummaryViewController()
            : base("SummaryView", NSBundle.MainBundle)
        {
        }

        #endregion

        #region IPartImportsSatisified Implementation
        /// <summary>
        /// Runs after the composition container has set the three imported fields, so the event
        /// aggregator is available here.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _eventAggregator.GetEvent<DetailsVisibilityChangedEvent>().Subscribe(detailsFlag =>
                {
                    if (detailsFlag)
                    {
                        // Keeps the subscriber reference alive and delivers updates on the UI
                        // thread, because SubscribeAction writes to AppKit controls. The update
                        // package itself is ignored, and each update re-reads the current
                        // selection from the provider.
                        networkGroupSelectionSubscriptionToken = _eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Subscribe(updatePackage =>
                        {
                            SubscribeAction();
                        }, ThreadOption.UIThread, true);
                        // Refreshes straight away so the panels reflect the current selection
                        // without waiting for the next data-group event.
                        SubscribeAction();
                    }
                    else
                    {
                        _eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Unsubscribe(networkGroupSelectionSubscriptionToken);
                    }
                });
        }
        #endregion

        #region AwakeFromNib Implementation

        public override void AwakeFromNib()
        {
            yViewHeight = YViewHeightConstraint.Constant;
            yLabelHeight = YLabelHeighConstraint.Constant;

            _radioCoChannelFrameHiddenPosition = CoChannelApSsidTextField.Frame;
            _radioOverlappingFrameHiddenPosition = OverlappingApSsidTextField.Frame;

            AdjustInitialView();
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Does nothing when the provider has no selected group, or when the selected group type is
        /// not RadioGroup. Nothing is cleared in those cases, so the last summary shown stays on
        /// screen.
        /// </summary>
        private void SubscribeAction()
        {
            INetworkDataGroup selectedDataGroup = _provider.ItsSelectedGroup;
            if (selectedDataGroup == null) return;

            if (_provider.ItsSelectedGroupType == GroupType.RadioGroup)
            {
                // The radio comes from the selected group's view model rather than from
                // selectedDataGroup. If that view model's group is not a RadioGroup, the `as` cast
                // yields null and the refresh is skipped.
                var radio = _provider.ItsSelectedGroupViewModel.ItsCurrentGroup as RadioGroup;

                if (radio != null)
                {
                    _radioSummaryInfo = new RadioSummaryInfo(radio, _channelRecommender);

                    // Panels are filled only for radios that exist. A missing radio keeps its old
                    // text, but AdjustViewsForSummaryInfo then hides that panel.
                    UpdateSelectedSummaryInfo(_radioSummaryInfo);

                    if (_radioSummaryInfo.ItsOverlappingRadio != null)
                    {
                        UpdateOverlappingSummaryInfo(_radioSummaryInfo.ItsOverlappingRadio);
                    }

                    if (_radioSummaryInfo.ItsCoChannelRadio != null)
                    {
                        UpdateCoChannelSummaryInfo(_radioSummaryInfo.ItsCoChannelRadio);
                    }

                    // Visibility and height are adjusted last, after every panel has its content.
                    AdjustViewsForSummaryInfo(_radioSummaryInfo);
                }
            }
        }

        /// <summary>
        /// Before any data arrives, both panels are hidden and twice the label top spacing is
        /// removed from the view height. For example, a nib height of 200 with a top constant of 20
        /// becomes 160.
        /// </summary>
        private void AdjustInitialView()
        {
            _radioOverlappingInfoView.Hidden =
                _radioCoChannelInfoView.Hidden = true;

            YViewHeightConstraint.Constant = yViewHeight - (2 * YLabelTopConstraint.Constant);
        }

        /// <summary>
        /// Recomputes the heights from the saved baselines, using the co-channel top constant as
        /// the step for each missing panel. Take a view baseline of 200, a label baseline of 40 and
        /// a step of 20. With neither radio the view becomes 160. With only the overlapping radio
        /// the label becomes 20 and the view 180. With both radios the label is 40 and the view
        /// 200. The visibility changes go through Animator inside a 0.5-second animation group.
        /// </summary>
        protected virtual void AdjustViewsForSummaryInfo(RadioSummaryInfo radioSummaryInfo)
        {
            NSAnimationContext.BeginGrouping();
            NSAnimationContext.CurrentContext.Duration = .5;

            var viewHeight = yViewHeight;
            var labelHeight = yLabelHeight;

            if (radioSummaryInfo.ItsCoChannelRadio == null)
            {
                _radioCoChannelInfoView.Animator.Hidden = true;
                labelHeight -= YLabelTopConstraintCoChannel.Constant;
                viewHeight -= YLabelTopConstraintCoChannel.Constant;
            }
            else
            {
                // Resets to the baseline, so an earlier refresh that had no co-channel radio
                // leaves no reduced label height behind.
                labelHeight = yLabelHeight;
                _radioCoChannelInfoView.Animator.Hidden = false;
            }

            if (radioSummaryInfo.ItsOverlappingRadio == null)
            {
                _radioOverlappingInfoView.Animator.Hidden = true;
                // The overlapping panel is also collapsed by the co-channel top constant, not by
                // its own constraint.
                viewHeight -= YLabelTopConstraintCoChannel.Constant;
            }
            else
            {
                // The label height constraint is written only in this branch. With no overlapping
                // radio it keeps whatever value it last had.
                YLabelHeighConstraint.Constant = labelHeight;
                _radioOverlappingInfoView.Animator.Hidden = false;
            }

            YViewHeightConstraint.Constant = viewHeight;

            NSAnimationContext.EndGrouping();
        }

        /// <summary>
        /// For example, a signal of -67.4 shows as "-67 dBm" with a signal-strength colour, a max
        /// data rate of 54 shows as "54.00", and a utilization of 0.253 shows as 25.3% under en-US
        /// formatting. All three formats follow the current culture.
        /// </summary>
        protected virtual void UpdateSelectedSummaryInfo(RadioSummaryInfo summaryInfo)
        {
            _signalTextField.StringValue = String.Format("{0:N0} dBm", summaryInfo.ItsSignal);
            _signalTextField.TextColor = MacssiderColorFactory.SignalStrengthToNsColor(summaryInfo.ItsSignal);

            _phyTextField.StringValue = summaryInfo.ItsPhyTypes;
            _channelTextField.StringValue = summaryInfo.ItsChannelString;

            // Without a recommended channel the field shows N/A, with a tooltip asking the user to
            // move closer. Otherwise the tooltip is cleared, so a stale hint does not stay
            // attached to a real value.
            if (summaryInfo.ItsRecommendedChannel == null)
            {
                _recommendedChannelTextField.StringValue = "N/A";
                _recommendedChannelTextField.ToolTip = "Move closer to the AP for channel recommendation";
            }
            else
            {
                _recommendedChannelTextField.StringValue = summaryInfo.ItsRecommendedChannel.ToString();
                _recommendedChannelTextField.ToolTip = string.Empty;
            }

            _maxDataRateTextField.StringValue = String.Format("{0:N2}", summaryInfo.ItsMaxDataRate);
            _minDataRateTextField.StringValue = String.Format("{0:N2}", summaryInfo.ItsMinDataRate);
            _vendorTextField.StringValue = summaryInfo.ItsVendor ?? string.Empty;
            _utilizationTextField.StringValue = String.Format("{0:P1}", summaryInfo.ItsChannelUtilization);
        }

        protected virtual void UpdateOverlappingSummaryInfo(HarmonyDataGroup overlappingInfo)
        {
            // Every field in this panel describes the strongest group among the overlapping ones,
            // while the count field covers all of them.
            INetworkDataGroup mainInfo = overlappingInfo.ItsStrongestDataGroup;

            // This only ever shows the icon. Hiding it for a disconnected member is left to
            // _viewAdjustingTask.
            if (mainInfo.ItsMemberConnectedFlag)
            {
                ConnectedImageView.Hidden = false;
            }

            OverlappingNumberOfAps.StringValue = overlappingInfo.ItsCount.ToString();
            // Unlike the main signal field, this one has no unit suffix.
            OverlappingSignalTextField.StringValue = String.Format("{0:N0}", mainInfo.ItsSignal);
            OverlappingSsidMacTextField.StringValue = mainInfo.ItsMaskedIdentifier;
            OverlappingApSsidTextField.StringValue = mainInfo.ItsMembersSsids;

            _viewAdjustingTask(ConnectedImageView, OverlappingApSsidTextField, mainInfo.ItsMemberConnectedFlag, _radioOverlappingFrameHiddenPosition);
        }

        /// <summary>
        /// Mirrors UpdateOverlappingSummaryInfo for the co-channel panel. Here the connected icon's
        /// visibility is left entirely to _viewAdjustingTask.
        /// </summary>
        protected virtual void UpdateCoChannelSummaryInfo(HarmonyDataGroup coChannelInfo)
        {
            INetworkDataGroup mainInfo = coChannelInfo.ItsStrongestDataGroup;

            CoChannelNumberOfAps.StringValue = coChannelInfo.ItsCount.ToString();
            CoChannelSignalTextField.StringValue = String.Format("{0:N0}", mainInfo.ItsSignal);
            CoChannelSsidMacTextField.StringValue = mainInfo.ItsMaskedIdentifier;
            CoChannelApSsidTextField.StringValue = mainInfo.ItsMembersSsids;

            _viewAdjustingTask(CoChannelConnectedImageView, CoChannelApSsidTextField, mainInfo.ItsMemberConnectedFlag, _radioCoChannelFrameHiddenPosition);
        }

        /// <summary>
        /// When the member is connected, the SSID field moves right and narrows by the icon width
        /// plus 5 so the icon fits in front of it. For example, a saved frame at x 10 with width
        /// 200 and a 16-wide icon gives a buffer of 21, so the field sits at x 31 with width 179.
        /// When the member is not connected, the saved frame is restored. The icon's visibility is
        /// then set to match, all in one 0.5-second animation group.
        /// </summary>
        private static void _viewAdjustingTask(NSView connectedView, NSView apTextField, bool networkMemberConnectedFlag, CGRect hiddenFrame)
        {
            NSAnimationContext.BeginGrouping();
            NSAnimationContext.CurrentContext.Duration = .5;

            if (networkMemberConnectedFlag)
            {
                nfloat buffer = connectedView.Frame.Width + 5;
                apTextField.Animator.Frame = new CGRect(
                    hiddenFrame.X + buffer, hiddenFrame.Y,
                    hiddenFrame.Width - buffer, hiddenFrame.Height);
            }
            else
            {
                apTextField.Animator.Frame = hiddenFrame;
            }

            connectedView.Animator.Hidden = !networkMemberConnectedFlag;

            NSAnimationContext.EndGrouping();
        }


        #endregion

        /// <summary>
        /// Drops the data-group subscription made while details were visible before the base class
        /// releases the native controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Unsubscribe(networkGroupSelectionSubscriptionToken);
            base.Dispose(disposing);
        }

        #region Outlets

        [Outlet]
        private NSButton ChannelLinkBtn { get; set; }

        [Outlet]
        private NSButton CoChannelRadioLinkBtn { get; set; }

        [Outlet]
        private NSButton OverlappingRadioLinkBtn { get; set; }

        [Outlet]
        private NSButton RecommendedRadioLinkBtn { get; set; }

        /// <summary>
        /// Height of the whole summary area, rewritten by AdjustInitialView and
        /// AdjustViewsForSummaryInfo.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint YViewHeightConstraint { get; set; }

        [Outlet]
        private NSTextField _utilizationTextField { get; set; }

        [Outlet]
        private NSImageView CoChannelConnectedImageView { get; set; }

        [Outlet]
        private NSTextField CoChannelNumberOfAps { get; set; }

        /// <summary>
        /// Its constant is the amount AdjustViewsForSummaryInfo subtracts for each hidden panel.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint YLabelTopConstraintCoChannel { get; set; }

        [Outlet]
        private NSTextField CoChannelSignalTextField { get; set; }

        [Outlet]
        private NSView _radioCoChannelInfoView { get; set; }

        [Outlet]
        private NSImageView ConnectedImageView { get; set; }

        [Outlet]
        private NSTextField OverlappingNumberOfAps { get; set; }

        [Outlet]
        private NSTextField OverlappingSignalTextField { get; set; }

        /// <summary>
        /// Read only in AdjustInitialView, where twice its constant is taken off the view height.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint YLabelTopConstraint { get; set; }

        /// <summary>
        /// Its nib value is saved as yLabelHeight. It is later overwritten only when an overlapping
        /// radio is present.
        /// </summary>
        [Outlet]
        private NSLayoutConstraint YLabelHeighConstraint { get; set; }

        [Outlet]
        private NSView _radioOverlappingInfoView { get; set; }

        [Outlet]
        private NSTextField _recommendedChannelTextField { get; set; }

        [Outlet]
        private NSTextField _channelTextField { get; set; }

        [Outlet]
        private NSTextField _maxDataRateTextField { get; set; }

        [Outlet]
        private NSTextField _minDataRateTextField { get; set; }

        [Outlet]
        private NSTextField _phyTextField { get; set; }

        [Outlet]
        private NSTextField _signalTextField { get; set; }

        [Outlet]
        private NSTextField CoChannelSsidMacTextField { get; set; }

        [Outlet]
        private NSTextField CoChannelApSsidTextField { get; set; }

        [Outlet]
        private NSTextField OverlappingSsidMacTextField { get; set; }

        [Outlet]
        private NSTextField OverlappingApSsidTextField { get; set; }

        [Outlet]
        private NSTextField _vendorTextField { get; set; }

        /// <summary>
        /// Disposes each outlet that is still set and nulls it. The wrapper properties above return
        /// null afterwards, and a second call does nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (YLabelHeighConstraint != null)
            {
                YLabelHeighConstraint.Dispose();
                YLabelHeighConstraint = null;
            }

            if (YLabelTopConstraintCoChannel != null)
            {
                YLabelTopConstraintCoChannel.Dispose();
                YLabelTopConstraintCoChannel = null;
            }

            if (ChannelLinkBtn != null)
            {
                ChannelLinkBtn.Dispose();
                ChannelLinkBtn = null;
            }

            if (CoChannelRadioLinkBtn != null)
            {
                CoChannelRadioLinkBtn.Dispose();
                CoChannelRadioLinkBtn = null;
            }

            if (OverlappingRadioLinkBtn != null)
            {
                OverlappingRadioLinkBtn.Dispose();
                OverlappingRadioLinkBtn = null;
            }

            if (RecommendedRadioLinkBtn != null)
            {
                RecommendedRadioLinkBtn.Dispose();
                RecommendedRadioLinkBtn = null;
            }

            if (YViewHeightConstraint != null)
            {
                YViewHeightConstraint.Dispose();
                YViewHeightConstraint = null;
            }

            if (_utilizationTextField != null)
            {
                _utilizationTextField.Dispose();
                _utilizationTextField = null;
            }

            if (CoChannelConnectedImageView != null)
            {
                CoChannelConnectedImageView.Dispose();
                CoChannelConnectedImageView = null;
            }

            if (CoChannelNumberOfAps != null)
            {
                CoChannelNumberOfAps.Dispose();
                CoChannelNumberOfAps = null;
            }

            if (CoChannelSignalTextField != null)
            {
                CoChannelSignalTextField.Dispose();
                CoChannelSignalTextField = null;
            }

            if (_radioCoChannelInfoView != null)
            {
                _radioCoChannelInfoView.Dispose();
                _radioCoChannelInfoView = null;
            }

            if (ConnectedImageView != null)
            {
                ConnectedImageView.Dispose();
                ConnectedImageView = null;
            }

            if (OverlappingNumberOfAps != null)
            {
                OverlappingNumberOfAps.Dispose();
                OverlappingNumberOfAps = null;
            }

            if (OverlappingSignalTextField != null)
            {
                OverlappingSignalTextField.Dispose();
                OverlappingSignalTextField = null;
            }

            if (YLabelTopConstraint != null)
            {
                YLabelTopConstraint.Dispose();
                YLabelTopConstraint = null;
            }

            if (_radioOverlappingInfoView != null)
            {
                _radioOverlappingInfoView.Dispose();
                _radioOverlappingInfoView = null;
            }

            if (_recommendedChannelTextField != null)
            {
                _recommendedChannelTextField.Dispose();
                _recommendedChannelTextField = null;
            }

            if (_channelTextField != null)
            {
                _channelTextField.Dispose();
                _channelTextField = null;
            }

            if (_maxDataRateTextField != null)
            {
                _maxDataRateTextField.Dispose();
                _maxDataRateTextField = null;
            }

            if (_minDataRateTextField != null)
            {
                _minDataRateTextField.Dispose();
                _minDataRateTextField = null;
            }

            if (_phyTextField != null)
            {
                _phyTextField.Dispose();
                _phyTextField = null;
            }

            if (_signalTextField != null)
            {
                _signalTextField.Dispose();
                _signalTextField = null;
            }

            if (CoChannelSsidMacTextField != null)
            {
                CoChannelSsidMacTextField.Dispose();
                CoChannelSsidMacTextField = null;
            }

            if (CoChannelApSsidTextField != null)
            {
                CoChannelApSsidTextField.Dispose();
                CoChannelApSsidTextField = null;
            }

            if (OverlappingSsidMacTextField != null)
            {
                OverlappingSsidMacTextField.Dispose();
                OverlappingSsidMacTextField = null;
            }

            if (OverlappingApSsidTextField != null)
            {
                OverlappingApSsidTextField.Dispose();
                OverlappingApSsidTextField = null;
            }

            if (_vendorTextField != null)
            {
                _vendorTextField.Dispose();
                _vendorTextField = null;
            }
        }

        #endregion
    }
}
