/*
 * Resolves the segments of sunburst and pie charts into the frame statistics behind them. The MEF
 * importing constructor copies three collection references from the view models into static
 * fields. Every static lookup method reads those fields afterwards, so the lookups return null
 * until an instance has been built with non-null view models. Each sunburst method reads the
 * segment's Category as a string and its CurrentLevel. Where the level calls for it, the method
 * walks up ParentSegment to get an ancestor's name, then filters the chosen collection by name to
 * return one record or a sum. The pie-chart methods map a segment's category to a count or to a
 * display label.
 */
using Syncfusion.UI.Xaml.Charts;
using Syncfusion.UI.Xaml.SunburstChart;
using RalnoVan.NetworksPresenter.Windows.Enums;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    /// <summary>
    /// Helper class for the TreepieHelperClass
    /// </summary>
    [Export]
    public class TreepieHelper
    {
        /// <summary>
        /// ViewModel for Clients Details Page
        /// </summary>
        static ObservableCollection<FrameTypeStatsViewModel> _itsFrameTypeStatsCollection;

        /// <summary>
        /// ViewModel for Bssid Details Page
        /// </summary>
        static ObservableCollection<FrameTypeStatsViewModel> _itsFrameTypeBssidStatsCollection;

        /// <summary>
        /// Holds the pie-chart entries whose Retry entry supplies the client count returned by
        /// GetClientStatsPieChartSegmentClientCount.
        /// </summary>
        static ObservableCollection<ClientStatisticsPieChartDataModel> _itsPercentFramesClientStatsPieChartDataModel;

        /// <summary>
        /// Because the fields are static, each construction replaces the shared references for
        /// every caller. A null view model leaves the earlier reference in place rather than
        /// clearing it. Only the collection references are stored, so items added to or removed
        /// from those observable collections later are seen by the lookups.
        /// </summary>
        [ImportingConstructor]
        public TreepieHelper(ClientDetailsViewModel clientDetailsViewModel, BssidDetailsViewModel bssidDetailsViewModel, AssessmentPageClientStatisticsViewModel assessmentPageClientStatisticsViewModel)
        {
            if (clientDetailsViewModel != null)
                _itsFrameTypeStatsCollection = clientDetailsViewModel.ItsFrameTypeStatsCollection;

            if (bssidDetailsViewModel != null)
                _itsFrameTypeBssidStatsCollection = bssidDetailsViewModel.ItsFrameTypeStats;

            if (assessmentPageClientStatisticsViewModel != null)
                _itsPercentFramesClientStatsPieChartDataModel = assessmentPageClientStatisticsViewModel.ItsRetryRatioPieChartDataCollection;
        }

        /// <summary>
        /// Method to get FrameTypeStatsViewModel object out of segment.Category
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static FrameTypeStatsViewModel GetFrameTypeStatsFromString(SunburstSegment segment, bool isBssidFlag = false)
        {
            int segmentCategory;
            // The as cast yields null for a non-string or missing category, so such a segment
            // returns null just like an empty name.
            string segmentName = segment?.Category as string;
            if (string.IsNullOrEmpty(segmentName)) return null;
            if (isBssidFlag)
            {
                if (_itsFrameTypeBssidStatsCollection == null)
                    return null;
                // In bssid mode the tree has three levels: client name at level 0, frame type at
                // level 1 and frame subtype at level 2. Each deeper level is matched together with
                // its ancestor's client name. For example, a level-2 segment named S under
                // grandparent A returns the first record with ItsClientName A and
                // ItsFrameSubtypeString S.
                segmentCategory = segment.CurrentLevel;
                if (segmentCategory == 0)
                {
                    // FirstOrDefault returns the first record for the client in collection order.
                    // When a client has several frame-type records, level 0 yields whichever comes
                    // first.
                    return _itsFrameTypeBssidStatsCollection.FirstOrDefault(frameStats => frameStats.ItsClientName == segmentName);
                }
                if (segmentCategory == 1)
                {
                    var parentSegmentName = (segment.ParentSegment?.Category) as string;
                    if (string.IsNullOrEmpty(parentSegmentName)) return null;
                    return _itsFrameTypeBssidStatsCollection.FirstOrDefault(frameStats =>
                                frameStats.ItsClientName == parentSegmentName
                                && frameStats.ItsFrameTypeString == segmentName);
                }
                // Levels other than 0, 1 or 2 give null.
                if (segmentCategory != 2) return null;
                var grandParentSegmentName = (segment.ParentSegment?.ParentSegment?.Category) as string;
                if (string.IsNullOrEmpty(grandParentSegmentName)) return null;

                return _itsFrameTypeBssidStatsCollection.FirstOrDefault(frameStats =>
                            frameStats.ItsClientName == grandParentSegmentName
                            && frameStats.ItsFrameSubtypeString == segmentName);
            }
            // In client mode there are only two levels, frame type and then subtype. Both are
            // matched by name alone without looking at the parent, so a subtype name that appears
            // under two types resolves to the first matching record.
            if (_itsFrameTypeStatsCollection == null) return null;
            segmentCategory = segment.CurrentLevel;
            if (segmentCategory == 0)
            {
                return _itsFrameTypeStatsCollection.FirstOrDefault(frameStats => frameStats.ItsFrameTypeString == segmentName);
            }
            return segmentCategory == 1 ? _itsFrameTypeStatsCollection.FirstOrDefault(frameStats => frameStats.ItsFrameSubtypeString == segmentName) : null;
        }

        /// <summary>
        /// Method to get packet count for a particular frame type.
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static double? GetRedioDetailsFrameTypePacketCountFromString(SunburstSegment segment, bool isBssidFlag = false)
        {
            string segmentName = segment?.Category as string;
            if (string.IsNullOrEmpty(segmentName)) 
                return null;
            // The flag picks which shared collection is searched; the filtering below is the same
            // for both.
            var frameTypeStatsCollection = isBssidFlag ? _itsFrameTypeBssidStatsCollection : _itsFrameTypeStatsCollection;
            if (frameTypeStatsCollection == null)
                return null;
            int segmentCategory = segment.CurrentLevel;
            if (segmentCategory == 0)
            {
                // Where always yields a sequence, so a client name with no records sums to 0
                // rather than null. For example, two records for client A with packet counts 10
                // and 5 give 15.
                return frameTypeStatsCollection.Where(frameStats => frameStats.ItsClientName == segmentName)?.Sum(a => a.ItsPacketCount);
            }
            // A level-1 segment sums only the records that match both the parent's client name and
            // this frame type. Any other level gives null.
            if (segmentCategory != 1) return null;
            {
                var parentSegmentName = (segment.ParentSegment?.Category) as string;
                // An empty or non-string parent category gives null instead of matching records
                // with an empty client name.
                if (string.IsNullOrEmpty(parentSegmentName)) return null;
                return frameTypeStatsCollection.Where(frameStats => 
                frameStats.ItsClientName == parentSegmentName && frameStats.ItsFrameTypeString == segmentName)?.Sum(a => a.ItsPacketCount);
            }
        }

        /// <summary>
        /// Method to get packet count for a particular frame type.
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static double? GetClientDetailsFrameTypePacketCountFromString(SunburstSegment segment, bool isBssidFlag = false)
        {
            string segmentName = segment?.Category as string;
            if (string.IsNullOrEmpty(segmentName)) 
                return null;
            var frameTypeStatsCollection = isBssidFlag ? _itsFrameTypeBssidStatsCollection : _itsFrameTypeStatsCollection;
            if (frameTypeStatsCollection == null)
                return null;
            // Unlike the radio variant, client names are ignored here. Level 0 sums every record
            // of the frame type, and level 1 sums every record of the subtype. With isBssidFlag
            // set, the totals therefore span all clients in the bssid collection.
            int segmentCategory = segment.CurrentLevel;
            if (segmentCategory == 0)
            {
                var dataFrameCollection = frameTypeStatsCollection.Where(frameStats => frameStats.ItsFrameTypeString == segmentName);
                // An unmatched type name sums to 0, not null.
                return dataFrameCollection?.Sum(a => a.ItsPacketCount);
            }
            if (segmentCategory != 1) return null;
            {
                var dataSubFrameCollection = frameTypeStatsCollection.Where(frameStats => frameStats.ItsFrameSubtypeString == segmentName);
                return dataSubFrameCollection?.Sum(a => a.ItsPacketCount);
            }
        }

        /// <summary>
        /// Method to get frame type airtime for a particular radio segment
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="isBssidFlag"></param>
        /// <returns></returns>
        public static double? GetRedioDetailsFrameTypeAirTimeFromString(SunburstSegment segment, bool isBssidFlag = false)
        {
            string segmentName = segment?.Category as string;
            if (string.IsNullOrEmpty(segmentName)) 
                return null;
            var frameTypeStatsCollection = isBssidFlag ? _itsFrameTypeBssidStatsCollection : _itsFrameTypeStatsCollection;
            if (frameTypeStatsCollection == null)
                return null;
            int segmentCategory = segment.CurrentLevel;
            if (segmentCategory == 0)
            {
                // Mirrors the radio packet-count lookup but sums ItsAirTime. Level 0 totals all of
                // a client's records, and level 1 totals that client's records of one frame type.
                return frameTypeStatsCollection.Where(frameStats => frameStats.ItsClientName == segmentName)?.Sum(a => a.ItsAirTime);
            }
            if (segmentCategory != 1) return null;
            {
                var parentSegmentName = (segment.ParentSegment?.Category) as string;
                if (string.IsNullOrEmpty(parentSegmentName)) 
                    return null;
                // For example, parent A and type T with airtimes 0.2 and 0.3 give 0.5.
                return frameTypeStatsCollection
                    .Where(frameStats => frameStats.ItsClientName == parentSegmentName && frameStats.ItsFrameTypeString == segmentName)
                    ?.Sum(a => a.ItsAirTime);
            }
        }

        /// <summary>
        /// Method to get frame type airtime for a particular radio segment
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="isBssidFlag"></param>
        /// <returns></returns>
        public static double? GetClientDetailsFrameTypeAirTimeFromString(SunburstSegment segment, bool isBssidFlag = false)
        {
            string segmentName = segment?.Category as string;
            if (string.IsNullOrEmpty(segmentName)) return null;
            var frameTypeStatsCollection = isBssidFlag ? _itsFrameTypeBssidStatsCollection : _itsFrameTypeStatsCollection;
            if (frameTypeStatsCollection == null)
                return null;
            // Mirrors the client packet-count lookup but sums ItsAirTime, matching type at level 0
            // and subtype at level 1 without regard to client.
            int segmentCategory = segment.CurrentLevel;
            if (segmentCategory == 0)
            {
                var dataFrameCollection = frameTypeStatsCollection.Where(frameStats => frameStats.ItsFrameTypeString == segmentName);
                return dataFrameCollection?.Sum(a => a.ItsAirTime);
            }
            if (segmentCategory != 1) return null;
            {
                var dataSubFrameCollection = frameTypeStatsCollection.Where(frameStats => frameStats.ItsFrameSubtypeString == segmentName);
                return dataSubFrameCollection?.Sum(a => a.ItsAirTime);
            }
        }

        /// <summary>
        /// Method to get ClientDetails object from FrameTypeStatsViewModel
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static IClientDetails GetRadioDetailsTreepieClientFromClientCollection(SunburstSegment segment)
        {
            string segmentName = segment?.Category as string;
            if (string.IsNullOrEmpty(segmentName)) 
                return null;
            // Always reads the bssid collection, because only there do level-0 segments carry
            // client names.
            var frameTypeStatsCollection = _itsFrameTypeBssidStatsCollection;
            
            if (frameTypeStatsCollection == null)
                return null;
            // Only a level-0 (client) segment resolves, to the ItsClientDetails of the first
            // record for that client. Deeper segments and unknown names give null.
            if (segment.CurrentLevel == 0)
            {
                return frameTypeStatsCollection.FirstOrDefault(frameStats => frameStats.ItsClientName == segmentName)?.ItsClientDetails;
            }

            return null;
        }


        /// <summary>
        /// Method to get the AP count for a particular radio segment
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static int? GetRedioDetailsFrameTypeAPCountFromString(SunburstSegment segment)
        {
            string segmentName = segment?.Category as string;
            if (string.IsNullOrEmpty(segmentName)) return null;
            // Always reads the bssid collection. The result sums ItsAPCount over the client's
            // records at level 0, or over the client-and-type records at level 1, and is 0 when
            // nothing matches.
            var frameTypeStatsCollection = _itsFrameTypeBssidStatsCollection;
            if (frameTypeStatsCollection == null)
                return null;
            int segmentCategory = segment.CurrentLevel;
            if (segmentCategory == 0)
            {
                return frameTypeStatsCollection.Where(frameStats => frameStats.ItsClientName == segmentName)?.Sum(a => a.ItsAPCount);
            }
            if (segmentCategory != 1) return null;
            {
                var parentSegmentName = (segment.ParentSegment?.Category) as string;
                if (string.IsNullOrEmpty(parentSegmentName)) return null;

                return frameTypeStatsCollection
                    .Where(frameStats => frameStats.ItsClientName == parentSegmentName && frameStats.ItsFrameTypeString == segmentName)
                    ?.Sum(a => a.ItsAPCount);
            }

        }


        /// <summary>
        /// Method to get the client count of a Retry segment, or the value of any other segment
        /// </summary>
        /// <param name="segment"></param>
        /// <returns></returns>
        public static double? GetClientStatsPieChartSegmentClientCount(PieSegment segment)
        {
            // Item is the data object the pie segment was drawn from. Anything other than a
            // ClientStatisticsPieChartDataModel gives null.
            ClientStatisticsPieChartDataModel clientStatisticsPieChartDataModelVariable
               = segment?.Item as ClientStatisticsPieChartDataModel;
            if (clientStatisticsPieChartDataModelVariable == null)
                return null;

            // For the Retry category the number does not come from the segment's own item. It is
            // the ItsClientCount of the first Retry entry in the shared collection, and is null
            // when that collection is unset or holds no Retry entry. Every other category returns
            // the item's own ItsValue.
            switch (clientStatisticsPieChartDataModelVariable.ItsCategory)
            {
                case ClientStatsPieChartSegmentCategories.Retry:
                    return _itsPercentFramesClientStatsPieChartDataModel?.Where(item => item.ItsCategory == ClientStatsPieChartSegmentCategories.Retry).FirstOrDefault()?.ItsClientCount;

                default:
                    return clientStatisticsPieChartDataModelVariable.ItsValue;
            }
        }

        /// <summary>
        /// Maps a pie-chart category to its display label. Any category not listed here yields an
        /// empty string rather than throwing.
        /// </summary>
        public static string GetStringForClientStatsPieChartSegment(ClientStatsPieChartSegmentCategories category)
        {
            switch (category)
            {
                case ClientStatsPieChartSegmentCategories.TwoFourGHzBand: return "2.4 GHz";
                case ClientStatsPieChartSegmentCategories.Unii1Band: return "UNII-1";
                case ClientStatsPieChartSegmentCategories.Unii2Band: return "UNII-2";
                case ClientStatsPieChartSegmentCategories.Unii3Band: return "UNII-3";
                case ClientStatsPieChartSegmentCategories.Retry: return "Retry";
                case ClientStatsPieChartSegmentCategories.Unii5Band: return "UNII-5";
                case ClientStatsPieChartSegmentCategories.Unii6Band: return "UNII-6";
                case ClientStatsPieChartSegmentCategories.Unii7Band: return "UNII-7";
                case ClientStatsPieChartSegmentCategories.Unii8Band: return "UNII-8";

                default: return string.Empty;
            }
        }
    }
}
