/*
 * Keeps two sweep collections, full-spectrum and timestamp-only, moving in step through live play,
 * file playback, rewind and reconfiguration, and reports changes through the event aggregator.
 * Each play step reads both collections' counts before advancing them, then publishes one
 * sweep-data event per interval, tagged with the data model's session info for that interval.
 * Window-level changes publish a DataWindowAlteredEvent once for each of the two intervals. The
 * _isPlayingFile flag chooses between plain play and span-driven file playback: PlayDevice clears
 * it and PlayFile sets it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Interfaces;
using Ninject;

namespace RalnoVan.SweepDeviceBase.Models
{
    public class SweepDeviceDataWindow : AbstractDataWindow
    {
        /// <summary>
        /// True while PlayFile drives playback, so that PlaySweeps advances the collections by a
        /// span instead of calling plain Play.
        /// </summary>
        private bool _isPlayingFile;

        #region Constructor

        public SweepDeviceDataWindow(IEventAggregator eventAggregator, 
            [Named("Sweep")] IDataModel dataModel) : base(eventAggregator, dataModel)
        {
        }

        #endregion

        #region Methods

        public override void PublishDataWindowAlteredEvent()
        {
            // Published twice, once per interval, each with the same WindowSpan.
            EventAggregator.GetEvent<DataWindowAlteredEvent>().Publish(
                new DataWindowPlayInfo(WindowSpan, _dataModel.TimingAndSpectralDataInterval));
            EventAggregator.GetEvent<DataWindowAlteredEvent>().Publish(
                new DataWindowPlayInfo(WindowSpan, _dataModel.TimingDataInterval));
        }

        private void PublishSweepDataAlteredEvent(int count, ISessionInfo sessionInfo)
        {
            List<IDataElement> newFullSweepsToPublish, newTimingSweepsToPublish;
            // A NULL session info publishes nothing.
            if (Equals(sessionInfo, SweepDeviceSessionInfo.NULL))
            {
                return;
            }

            // Only the timing-and-spectral interval selects FullSpectrumSweeps; any other session
            // info selects TimestampOnlySweeps.
            DataWindowElementCollection fullSweeps = Equals(sessionInfo, _dataModel.TimingAndSpectralDataInterval) ? FullSpectrumSweeps : TimestampOnlySweeps;

            // count is a collection size read before the play step (or 0 from Reconfigure); a null
            // result ends the method without publishing.
            newFullSweepsToPublish = GetSweepsForSessionInfo(count, fullSweeps);
            
            if (newFullSweepsToPublish == null)
            {
                return;
            }

            newTimingSweepsToPublish = GetTimingSweeps(fullSweeps);

            EventAggregator.GetEvent<SweepDataAlteredEvent>().Publish(
                    new SweepDeviceAlteredEventArgs(newFullSweepsToPublish, newTimingSweepsToPublish, sessionInfo));
        }

        public override void ClearData()
        {
            FullSpectrumSweeps.Clear();
            if (TimestampOnlySweeps != null)
            {
                TimestampOnlySweeps.Clear();
            }
        }

        public override StringBuilder GetSweepSqlDumpOfSize(int max)
        {
            return DataWindowElementCollection.GetSqlDumpOfSize(FullSpectrumSweeps, max);
        }

        public override void PlayDevice()
        {
            _isPlayingFile = false;
            // Live play anchors the displayed head at the current clock time before advancing.
            ResetDisplayedHead(DateTime.Now);
            PlaySweeps();
        }

        private void PlaySweeps()
        {
            PlaySweeps(TimeSpan.Zero);
        }

        private bool PlaySweeps(TimeSpan span)
        {
            // Counts are read before Play so that the publish calls below receive the sizes from
            // before this step.
            int fullSpectrumCount = FullSpectrumSweeps.Count;
            bool hasRecordingEnded = false;
            int timestampOnlyCount = TimestampOnlySweeps.Count;

            if (!_isPlayingFile)
            {
                FullSpectrumSweeps.Play();
                TimestampOnlySweeps.Play();
            }
            else
            {
                // Only the full-spectrum collection's result decides whether the recording has
                // ended.
                hasRecordingEnded = FullSpectrumSweeps.Play(span);
                TimestampOnlySweeps.Play(span);
            }

            PublishSweepDataAlteredEvent(fullSpectrumCount, _dataModel.TimingAndSpectralDataInterval);
            PublishSweepDataAlteredEvent(timestampOnlyCount, _dataModel.TimingDataInterval);

            return hasRecordingEnded;
        }

        public override bool PlayFile(TimeSpan span)
        {
            bool hasRecordingEnded;

            try
            {
                _isPlayingFile = true;

                hasRecordingEnded = PlaySweeps(span);

                // The head moves forward by span only after the sweeps played; an
                // ArgumentOutOfRangeException skips this and is reported as the end of the
                // recording.
                ResetDisplayedHead(CurrentlyDisplayedHeadTime + span);
            }
            catch (ArgumentOutOfRangeException)
            {
                hasRecordingEnded = true;
            }
            
            return hasRecordingEnded;
        }

        public override void Reconfigure()
        {
            // With no timing-and-spectral interval configured, the head starts at the current
            // time, otherwise at the model's start time.
            ResetDisplayedHead(SweepDeviceSessionInfo.IsNullOrDefault(_dataModel.TimingAndSpectralDataInterval)
                                   ? DateTime.Now
                                   : _dataModel.StartTime);

            FullSpectrumSweeps.Reconfigure(WindowSpan);
            // Each collection is reconfigured to the current WindowSpan and then published with a
            // count of 0.
            PublishSweepDataAlteredEvent(0, _dataModel.TimingAndSpectralDataInterval);
            TimestampOnlySweeps.Reconfigure(WindowSpan);
            PublishSweepDataAlteredEvent(0, _dataModel.TimingDataInterval);
        }

        public override void ResetTail()
        {
            FullSpectrumSweeps.ResetTail();
            TimestampOnlySweeps.ResetTail();
        }

        public override void ResetTailTime()
        {
            FullSpectrumSweeps.ResetTail();
            TimestampOnlySweeps.ResetTail();
        }

        public override void Rewind(DateTime headTime, TimeSpan rewindBy)
        {
            // A head of DateTime.MinValue means there is nothing to rewind from.
            if (headTime == DateTime.MinValue)
            {
                return;
            }
            // The head is clamped to the model start: with start at 0 s and head at 30 s, rewindBy
            // of −20 s gives 10 s, but −40 s gives −10 s, which is reset to 0 s; the collections
            // still rewind by the full rewindBy.
            DateTime rewindToTime = headTime.Add(rewindBy);
            ResetDisplayedHead(rewindToTime);
            if (CurrentlyDisplayedHeadTime < _dataModel.StartTime)
            {
                ResetDisplayedHead(_dataModel.StartTime);
            }
            FullSpectrumSweeps.Rewind(rewindBy);
            TimestampOnlySweeps.Rewind(rewindBy);

            ResetTail();
        }

        public override void UpdateTimes(DateTime headTime, TimeSpan span)
        {
            ResetDisplayedHead(headTime);

            // The span is stored before publishing so both events carry the new value.
            WindowSpan = span;
            PublishDataWindowAlteredEvent();
        }
        #endregion
    }
}
