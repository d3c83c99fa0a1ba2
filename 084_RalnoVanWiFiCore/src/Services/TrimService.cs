/*
 * A background thread periodically hands every hooked delegate a cutoff time so that the
 * subscribers can drop data older than it. Scan-completed events advance the newest scan end time,
 * clear-all events reset the timing fields to DateTime.MinValue, and the thread compares these
 * fields on each pass to decide when to trim. The constructor starts the thread before subscribing
 * to the events. Pause cancels and joins the thread, Resume starts a fresh one, and Dispose
 * cancels the thread, stops it and drops all delegates.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Reflection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Services
{
    /// <summary>
    /// This service periodically calls the delegate, which is intended to trim the data received.
    /// Because AP's send beacon packets infrequently, the data pool grows infinitely over time unless
    /// this class is used to "throw away" old data in the analysis of the environment.
    /// </summary>
    [Export(typeof(ITrimService))]
    public partial class TrimService : ITrimService, IDisposable
    {
        /// <summary>
        /// Delegate invoked with the time before which data should be trimmed.
        /// </summary>
        /// <param name="trimTime">The trim time</param>
        public delegate void TrimDataDelegate(DateTime trimTime);
        /// <summary>
        /// Multicast delegate. It is combined and split under syncRoot and invoked one target at a
        /// time on the trim thread.
        /// </summary>
        TrimDataDelegate _trimDataDelegate;

        /// <summary>
        /// Newest scan end that has already produced a trim pass; MinValue means none yet. A later
        /// pass needs the newest scan end to pass this by more than ConstantDecoder.fpt(1)
        /// milliseconds.
        /// </summary>
        DateTime _ignoreLiveMillisecondsPast = DateTime.MinValue;
        /// <summary>
        /// First scan end seen since start or the last clear. No trimming happens until the newest
        /// scan end is more than ConstantDecoder.fpt(0) seconds past it.
        /// </summary>
        DateTime _recalculateTrimTime = DateTime.MinValue;
        /// <summary>
        /// Newest scan end timestamp received. It only moves forward, except when ClearData resets
        /// it.
        /// </summary>
        DateTime _lastDataUIUpdatedTime = DateTime.MinValue;
        Thread _trimThread;
        /// <summary>
        /// Checked by the loop in DoTrim, which ends when the source is cancelled or set to null.
        /// Pause and Dispose set it to null, and Resume replaces it.
        /// </summary>
        CancellationTokenSource _trimCancellationToken;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Synchronization root for hooking and unhooking trim delegates
        /// </summary>
        readonly object syncRoot = new object();

        /// <summary>
        /// tracks whether or not Dispose() has been called
        /// </summary>
        bool _disposed = false;

        [ImportingConstructor]
        public TrimService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            StartTrimThread();
            SubscribeToEvents();
        }

        #region func
        /// <summary>
        /// The thread is a background thread, so it does not keep the process alive on exit.
        /// </summary>
        private void StartTrimThread() {
            _trimCancellationToken = new CancellationTokenSource();
            _trimThread = new Thread(DoTrim);
            _trimThread.IsBackground = true;
            _trimThread.Start();
        }

        private void SubscribeToEvents() {
            _eventAggregator.GetEvent<ChannelScanCompletedEvent>().Subscribe(ChannelScanData);
            _eventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(ClearData);
        }

        /// <summary>
        /// Adding the same delegate twice makes it run twice per pass; UnHookDelegate removes one
        /// occurrence per call.
        /// </summary>
        public void HookDelegate(TrimDataDelegate trimDataDelegate) {
            lock (syncRoot) {
                _trimDataDelegate += trimDataDelegate;
            }
        }

        public void UnHookDelegate(TrimDataDelegate trimDataDelegate) {
            lock (syncRoot) {
                _trimDataDelegate -= trimDataDelegate;
            }
        }

        void DoTrim() {
            DateTime now = default(DateTime);
            double delay = default(double);
            DateTime now_or_liveInNearFuture = default(DateTime);
            TimeSpan ssd = default(TimeSpan);
            try {
                while (_trimCancellationToken != null && !_trimCancellationToken.IsCancellationRequested) {
                    // Warm-up gate: nothing happens until scans span more than
                    // ConstantDecoder.fpt(0) seconds after the first one.
                    if (_lastDataUIUpdatedTime > _recalculateTrimTime.AddSeconds(ConstantDecoder.fpt(0))) {
                        // The first pass after warm-up only records the newest scan end and trims
                        // nothing.
                        if (_ignoreLiveMillisecondsPast == DateTime.MinValue) {
                            _ignoreLiveMillisecondsPast = _lastDataUIUpdatedTime;
                        }
                        else if (_lastDataUIUpdatedTime > _ignoreLiveMillisecondsPast.AddMilliseconds(ConstantDecoder.fpt(1))) {
                            _ignoreLiveMillisecondsPast = _lastDataUIUpdatedTime;
                            // Use UtcNow if scanner processing is behind to prevent trimming
                            // both UI and historical data simultaneously
                            now = DateTime.UtcNow;
                            // How far the wall clock is ahead of the newest scan end, in seconds.
                            ssd = now - _lastDataUIUpdatedTime;
                            delay = ssd.TotalSeconds;
                            // If the lag exceeds ConstantDecoder.fpt(2) seconds, the cutoff is
                            // based on UtcNow; otherwise it is based on the newest scan end. The
                            // cutoff is that base plus ConstantDecoder.fpt(3) seconds.
                            DateTime trimBase = delay > ConstantDecoder.fpt(2) ? now : _lastDataUIUpdatedTime;
                            now_or_liveInNearFuture = trimBase.AddSeconds(ConstantDecoder.fpt(3));
                            if (delay > ConstantDecoder.fpt(2)) {
                                Debug.WriteLine($"[TrimService] Scan processing is {delay:F1}s behind - using UtcNow for trim calculation to prevent data/UI window mismatch");
                            }
                            try {
                                if (_trimDataDelegate != null) {
                                    // Each target is invoked separately, so an exception in one
                                    // subscriber is logged and the rest still run.
                                    foreach (Delegate del in _trimDataDelegate.GetInvocationList()) { 
                                        try {
                                            ((TrimDataDelegate)del)(now_or_liveInNearFuture);
                                        } catch (Exception ex) {Debug.WriteLine("Exception occured while trimming data through delegates. ex: {0}", new object[] { ex.ToString() }); }
                                    }
                                }
                            }
                            catch (Exception ex) { Debug.WriteLine("Exception occured while trimming data. ex: {0}", new object[] { ex.ToString() }); }
                        }
                    }
                    
                    // The loop checks cancellation only after this sleep, so stopping can take up
                    // to one sleep interval.
                    Thread.Sleep(ConstantDecoder.bxl(2));
                }
            }
            catch (ThreadInterruptedException) {
                Debug.WriteLine("ThreadInterruptedException while trying to trim time segments.");
            }
            catch (ThreadAbortException) {
                Debug.WriteLine("ThreadAbortException while trying to trim time segments.");
            }

        }
        /// <summary>
        /// Scan ends that are not newer than the current one are ignored, which keeps the field
        /// from moving backwards on out-of-order events.
        /// </summary>
        private void ChannelScanData(ChannelScanInfo scanInfo) {
            var scanEndTimestamp = scanInfo.EndTimestamp();

            if (scanEndTimestamp <= _lastDataUIUpdatedTime)
                return;
            _lastDataUIUpdatedTime = scanEndTimestamp;
            // The first scan after start or a clear starts the warm-up window checked in DoTrim.
            if (_recalculateTrimTime == DateTime.MinValue)
                _recalculateTrimTime = scanEndTimestamp;
        }

        /// <summary>
        /// Resetting all three fields restarts the warm-up and makes the next pass record only, so
        /// the thread issues no cutoff from data taken before the clear.
        /// </summary>
        private void ClearData(EventArgs args) {
            _recalculateTrimTime = DateTime.MinValue;
            _lastDataUIUpdatedTime = DateTime.MinValue;
            _ignoreLiveMillisecondsPast = DateTime.MinValue;
        }

        private void StopTrimThread() {
            if (_trimThread != null) {
                // Waits ConstantDecoder.bxl(3) milliseconds for the loop to end before aborting
                // the thread.
                if (!_trimThread.Join(ConstantDecoder.bxl(3))) {
                    _trimThread.Abort();
                }
                _trimThread = null;
            }
            // Drops every hooked delegate, so a later Resume would invoke no subscribers.
            _trimDataDelegate = null;
        }

        public void Pause() {
            System.Diagnostics.Debug.WriteLine("[TrimService] Pausing trim thread for file mode");
            // Does nothing if the thread is already paused or cancelled.
            if (_trimCancellationToken == null || _trimCancellationToken.IsCancellationRequested)
                return;

            // First signal cancellation
            _trimCancellationToken.Cancel();

            // Wait for thread with timeout
            if (_trimThread != null && _trimThread.IsAlive)
            {
                if (!_trimThread.Join(TimeSpan.FromSeconds(2)))
                {
                    System.Diagnostics.Debug.WriteLine("[TrimService] Trim thread did not stop within 2 seconds");
                }
            }

            // Dispose token after thread stops
            _trimCancellationToken?.Dispose();
            // The token and thread references are cleared even if the join timed out, so Resume
            // will start a new thread.
            _trimCancellationToken = null;
            _trimThread = null;
        }

        public void Resume() {
            System.Diagnostics.Debug.WriteLine("[TrimService] Resuming trim thread for live mode");
            try
            {
                // Only restart if thread is not running
                if (_trimThread == null || !_trimThread.IsAlive)
                {
                    // Create new cancellation token for new thread
                    _trimCancellationToken = new CancellationTokenSource();
                    // The new thread runs the same loop, and the timing fields it reads are left
                    // unchanged by Pause and Resume.
                    _trimThread = new Thread(DoTrim);
                    _trimThread.IsBackground = true;
                    _trimThread.Start();
                    System.Diagnostics.Debug.WriteLine("[TrimService] Trim thread restarted successfully");
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("[TrimService] Trim thread already running, no action needed");
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[TrimService] Error during resume: {ex.Message}");
                _trimThread = null; // Clear failed attempt
            }
        }
        #endregion

        #region IDisposable Members
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cancelling the token first lets the loop end before StopTrimThread joins it. After a
        /// Pause the token is already null, so only the stop runs. Dispose(false) only marks the
        /// instance as disposed.
        /// </summary>
        protected virtual void Dispose(bool isDisposing) {
            if (_disposed)
                return;

            if (isDisposing) {
                // Cleanup cancellation token
                if (_trimCancellationToken != null)
                {
                    _trimCancellationToken.Cancel();
                    _trimCancellationToken.Dispose();
                    _trimCancellationToken = null;
                }
                StopTrimThread();
            }

            // Indicate that the instance has been disposed.
            _disposed = true;
        }
        #endregion
    }
}
