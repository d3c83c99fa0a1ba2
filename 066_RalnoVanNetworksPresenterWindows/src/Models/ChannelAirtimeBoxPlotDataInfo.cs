/*
 * Keeps a rolling histogram of channel airtime readings and turns it into box-plot statistics.
 * AddChannelTimeSegment stores each segment that has an airtime fraction and adds one to the
 * 2-point percent bucket it falls into. TrimChannelTimeSegmentList drops old segments from the
 * front of the list and takes them back out of their buckets. GetBoxPlotData reads min and max
 * from the stored segments and the quartiles from the bucket counts. One lock object serializes
 * these calls and Reset over the list, the buckets and the running total.
 */
namespace RalnoVan.NetworksPresenter.Windows.Models
{
    #region Using Directives

    using RalnoVan.WiFi.Core.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion              
    public class ChannelAirtimeBoxPlotDataInfo
    {

        #region Public Properties

        public DateTime ItsLastUpdatedDateTime
        {
            get; set;
        }

        /// <summary>
        /// Fifty buckets; bucket i covers percent values from 2i up to 2i+2 and carries its own
        /// frequency. Reset rebuilds them.
        /// </summary>
        public List<ChannelAirtimeGroupRangeModel> ItsChannelAirtimeGroups
        {
            get; set;
        }

        /// <summary>
        /// Stored segments in insertion order. TrimChannelTimeSegmentList assumes this is also
        /// start-time order.
        /// </summary>
        public List<ChannelTimeSegment> ItsChannelTimeSegmentList
        {
            get; set;
        }

        #endregion Public Properties

        #region Private Properties

        /// <summary>
        /// Sum of all bucket frequencies, used as n for the quartile ranks. A segment whose bucket
        /// index falls past the fifty buckets is stored in the list but not counted here.
        /// </summary>
        private int Count;

        readonly object ThisLock = new object();

        #endregion Private Properties

        #region Constructors        

        public ChannelAirtimeBoxPlotDataInfo()
        {
            this.ItsLastUpdatedDateTime = DateTime.MinValue;
            this.ItsChannelTimeSegmentList = new List<ChannelTimeSegment>();
            this.ItsChannelAirtimeGroups = new List<ChannelAirtimeGroupRangeModel>();
            this.InitChannelAirTimeGroups();
        }
        #endregion Constructors

        #region Public Methods

        public void AddChannelTimeSegment(ChannelTimeSegment timeSegment)
        {
            // Segments with no airtime value are neither stored nor counted.
            if (timeSegment.ItsAirtimePercentage == null)
            {
                return;
            }

            lock(this.ThisLock)
            {
                this.ItsChannelTimeSegmentList.Add(timeSegment);
                double airTimeValue = timeSegment.ItsAirtimePercentage ?? 0;
                int channelAirTimeIndex = this.GetChannelAirtimeIndex(airTimeValue);
                // An airtime of 1.0 maps to index 50, one past the last bucket. Such a segment
                // stays in the list but is left out of the buckets and Count.
                if (channelAirTimeIndex < this.ItsChannelAirtimeGroups.Count)
                {
                    this.ItsChannelAirtimeGroups[channelAirTimeIndex].ItsFrequency = this.ItsChannelAirtimeGroups[channelAirTimeIndex].ItsFrequency +1; //Update in Case of Incremental
                    this.Count = this.Count + 1;
                }
            }
        }

        public void TrimChannelTimeSegmentList(DateTime trimDateTime)
        {
            lock (this.ThisLock)
            {
                int count = 0;
                int index = 0;

                // Only the leading run of segments that started before trimDateTime is removed,
                // because the loop stops at the first newer one. With start times 1, 2, 5, 3 and a
                // trim time of 4, only the first two go.
                while (index < this.ItsChannelTimeSegmentList.Count)
                {
                    if (DateTime.Compare(this.ItsChannelTimeSegmentList[index].ItsStartTime, trimDateTime) < 0)
                    {
                        if (this.ItsChannelTimeSegmentList[index].ItsAirtimePercentage != null)
                        {
                            double airTimeValue = this.ItsChannelTimeSegmentList[index].ItsAirtimePercentage ?? 0;
                            int channelAirTimeIndex = this.GetChannelAirtimeIndex(airTimeValue);
                            // Reverses the bucket increment done in AddChannelTimeSegment. The
                            // frequency check stops a count from going below zero.
                            if ((channelAirTimeIndex >= 0) && (channelAirTimeIndex < this.ItsChannelAirtimeGroups.Count) && (this.ItsChannelAirtimeGroups[channelAirTimeIndex].ItsFrequency > 0))
                            {
                                this.ItsChannelAirtimeGroups[channelAirTimeIndex].ItsFrequency--;
                                this.Count = this.Count - 1;
                            }
                        }
                        ++count;
                    }
                    else
                    {
                        break;
                    }
                    ++index;
                }

                if (count > 0)
                {
                    // Removing the whole run once, after the loop, keeps the indexes stable while
                    // the loop is still reading them.
                    this.ItsChannelTimeSegmentList.RemoveRange(0, count);
                }
            }
        }

        public void Reset()
        {
            lock (this.ThisLock)
            {
                this.ItsLastUpdatedDateTime = DateTime.MinValue;
                this.Count = 0;
                this.ItsChannelTimeSegmentList.Clear();
                // Bucket objects are replaced rather than zeroed, so references taken earlier from
                // ItsChannelAirtimeGroups stop changing.
                this.ItsChannelAirtimeGroups.Clear();
                this.InitChannelAirTimeGroups();
            }
        }

        public BoxPlotDataModel GetBoxPlotData()
        {
            List<ChannelTimeSegment> channelTimeSegments;
            List<ChannelAirtimeGroupRangeModel> channelAirtimeGroups;
            int count;

            lock(this.ThisLock)
            {
                // Copies are taken under the lock, so the statistics below work on snapshots while
                // other callers keep adding or trimming.
                channelTimeSegments = this.ItsChannelTimeSegmentList == null ? new List<ChannelTimeSegment>() : this.ItsChannelTimeSegmentList.Where(a => a != null && a.ItsAirtimePercentage != null).ToList();
                channelAirtimeGroups = this.ItsChannelAirtimeGroups == null ? new List<ChannelAirtimeGroupRangeModel>() : this.ItsChannelAirtimeGroups.Where(a => a != null).ToList();
                count = this.Count;
            }

            BoxPlotDataModel boxplotdatamodel = new BoxPlotDataModel();
            // With no segments, the model is returned with its default values.
            if (channelTimeSegments.Count == default)
            {
                return boxplotdatamodel;
            }

            double min = double.MaxValue;
            double max = double.MinValue;
            double lowerQuartile = 0.0;
            double medianValue = 0.0;
            double upperQuartile = 0.0;
            double freqDist = 0.0;
            bool lowerQuartileFound = false;
            bool medianFound = false;
            bool upperQuartileFound = false;
            // Ranks of the quartiles among count values, rounded up; with a count of 10 they are
            // 3, 5 and 8.
            double lowerQuartilePosition = Math.Ceiling(count / 4d);
            double medianPosition = Math.Ceiling(2 * count / 4d);
            double upperQuartilePosition = Math.Ceiling(3 * count / 4d);

            // Min and max come from the exact stored fractions scaled to percent, not from bucket
            // bounds.
            foreach (var segment in channelTimeSegments)
            {
                var segmentValue = segment?.ItsAirtimePercentage ?? 0;
                double numericCurrentMaxValue = segmentValue * 100d;
                if (numericCurrentMaxValue > max)
                {
                    max = numericCurrentMaxValue;
                }

                if (numericCurrentMaxValue < min)
                {
                    min = numericCurrentMaxValue;
                }
            }

            // Buckets are walked in ascending range order, and freqDist holds the number of values
            // in earlier buckets.
            foreach (var airtimeGroup in channelAirtimeGroups)
            {
                if (airtimeGroup.ItsFrequency > 0)
                {
                    // Linear interpolation inside the bucket that reaches the rank, using its
                    // 2-point width; each statistic is set only by the first such bucket, so a
                    // result of exactly zero is kept.
                    if (freqDist + airtimeGroup.ItsFrequency >= medianPosition && !medianFound)
                    {
                        // The offset uses integer division of the rank, so with a count of 10 it
                        // is 5 - freqDist. A bucket starting at 36 with freqDist 4 and frequency 2
                        // gives 36 + 1 * 1 = 37.
                        medianValue = airtimeGroup.ItsRangeMinValue + (2.0 / airtimeGroup.ItsFrequency) * ((2 * count / 4) - freqDist);
                        medianFound = true;
                    }

                    if (freqDist + airtimeGroup.ItsFrequency >= lowerQuartilePosition && !lowerQuartileFound)
                    {
                        lowerQuartile = airtimeGroup.ItsRangeMinValue + (2.0 / airtimeGroup.ItsFrequency) * ((count / 4) - freqDist);
                        lowerQuartileFound = true;
                    }

                    if (freqDist + airtimeGroup.ItsFrequency >= upperQuartilePosition && !upperQuartileFound)
                    {
                        upperQuartile = airtimeGroup.ItsRangeMinValue + (2.0 / airtimeGroup.ItsFrequency) * ((3 * count / 4) - freqDist);
                        upperQuartileFound = true;
                    }

                    freqDist += airtimeGroup.ItsFrequency;
                }
            }

            // Fractions above 1.0 would push max over 100, so max is capped; min is not.
            max = Math.Min(max, 100d);

            boxplotdatamodel.ItsMaxValue = max;
            boxplotdatamodel.ItsMinValue = min;
            // Each statistic is raised to at least the one before it, giving min <= lower quartile
            // <= median <= upper quartile. The upper quartile is first capped at max.
            boxplotdatamodel.ItsLowerQuartile = Math.Max(lowerQuartile, min);
            boxplotdatamodel.ItsMedianValue = Math.Max(medianValue, boxplotdatamodel.ItsLowerQuartile);
            boxplotdatamodel.ItsUpperQuartile = Math.Max(Math.Min(upperQuartile, max), boxplotdatamodel.ItsMedianValue);
            return boxplotdatamodel;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Maps a fraction to a bucket by scaling it to percent, dividing by the 2-point width and
        /// truncating: 0.37 gives 18.5, so bucket 18 (36 to 38). Negative results become 0, and
        /// values of 1.0 or more give 50 or higher.
        /// </summary>
        private int GetChannelAirtimeIndex(double value)
        {
            return Math.Max(0, (int)(value * 100d / 2d));

        }               

        private void InitChannelAirTimeGroups()
        {
            // Creates fifty buckets from 0 to 100 in steps of 2, the same width that
            // GetChannelAirtimeIndex divides by.
            for (double i = 0.0; i < 100d; i += 2d)
            {

                this.ItsChannelAirtimeGroups.Add(new ChannelAirtimeGroupRangeModel
                {
                    ItsRange = 2d,
                    ItsFrequency = 0,
                    ItsRangeMinValue = i,
                    ItsRangeMaxValue = i + 2d
                });
            }
        }
    }
    #endregion Private Methods
}
