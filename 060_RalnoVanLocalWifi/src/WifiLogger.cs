using System;
using System.Collections.Generic;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;
using RalnoVan.UnilyticsLogger;
using RalnoVan.Model.Events;
using RalnoVan.Local.Wifi.Event;
using Ninject;
using RalnoVan.Resources;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Windows;
using GROUPTYPE = RalnoVan.WiFi.Enums.GroupType;
using LogGroupTypes = RalnoVan.UnilyticsLogger.Enums.GroupType;
using RalnoVan.Diagnostics.Thread;

namespace RalnoVan.Local.Wifi
{
    /// <summary>  This is a helper class that passes WiFi data 
    ///            to the model.  WiFi data is gathered by a WiFi data 
    ///            emitter that is obtained at constructor time.  This 
    ///            data is then received through the event aggregator 
    ///            by the handler in this class, and is then placed 
    ///            into a queue.  A handler thread periodically empties 
    ///            the queue and adds the data to the model.
    /// </summary>
    public partial class WifiLogger : IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private SubscriptionToken _newWifiDataAvailableEventToken;

        private bool IsStarted { get; set; }

        protected IDataModel ItsDataModel { get; set; }
  
        private Queue<ChanalyzerAccessPoint> ItsDataQueue => _dataQueue;

        private readonly Queue<ChanalyzerAccessPoint> _dataQueue = new Queue<ChanalyzerAccessPoint>();

        private Thread ItsHandlerThread { get; set; }

        private IWiFiDataEmitter _wiFiDataEmitter;

        public WifiLogger(IEventAggregator eventAggregator, WifiServicesContainer wsc)
        {
            _eventAggregator = eventAggregator;

            // The data model is resolved by name from the Ninject container; the name comes from
            // the resource table.
            ItsDataModel = 
                RalnoVan.Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<IDataModel>(ResourceDecoder.GetStringFromTable(9870));

            _wiFiDataEmitter = wsc.ItsWiFiDataEmitter;
        }

#region IDISPOSABLE MEMBERS
        public void Dispose()
        {
            // Stop does nothing unless started, so Dispose can be called more than once.
            Stop();
        }
#endregion

#region PUBLIC INTERFACE

        public void Start()
        {
            if(!IsStarted)
            {
                IsStarted = true;

                // Subscribes before the emitter starts, so data raised as soon as it starts is not
                // missed.
                InitializeMembersAndEventHandlers();

                try
                {
                    _wiFiDataEmitter.Start(); 
                    
                }
                catch (Exception ex)
                {
                    IoLogger.LogException(ex.Message);
                    // The subscription made above stays in place and IsStarted stays true, so a
                    // later Start does nothing and only Stop unsubscribes.
                    return;
                }

                ItsHandlerThread = new Thread(HandlerLoop)
                {
                    IsBackground = true,
                    Priority = ThreadPriority.Highest,
                    Name = "HandlerLoop"
                };

                ItsHandlerThread.Start();
            }
        }

        public void Stop()
        {
            if(IsStarted)
            {
                IsStarted = false;

                if (ItsHandlerThread != null)
                {
                    // Interrupt wakes the thread out of Thread.Sleep with
                    // ThreadInterruptedException, which ends the loop; Join then waits for its
                    // finally block to unregister it before the emitter is stopped.
                    ItsHandlerThread.Interrupt();

                    ItsHandlerThread.Join();
                }

                _wiFiDataEmitter.Stop();

                // Unsubscribing after the emitter has stopped means no more handler calls arrive
                // once Stop returns.
                CleanupMembersAndEventHandlers();
            }
        }

#endregion IPUBLIC


#region THREAD

        private void HandlerLoop()
        {
            try
            {
                var threadRegistry = ThreadWatcher.Instance.Register();

                threadRegistry.LogHeartbeat();

                // Stop clears IsStarted before its Interrupt, so the loop also ends when the store's
                // catch-all swallows the interrupt (Join would otherwise wait for ever).
                while (IsStarted)
                {
                    // Data is handed to the model at most about every 300 ms; the handler only
                    // queues it, so the model is never updated on the publishing thread.
                    Thread.Sleep(300);
                    
                    CheckForAndProcessData();
                }
            }
            catch (ThreadInterruptedException tie)
            {
                IoLogger.LogThreadInterrupted(tie.StackTrace);
            }
            catch (ThreadAbortException tae)
            {
                IoLogger.LogThreadInterrupted(tae.StackTrace);
            }
            catch(InvalidOperationException ioe)
            {
                // InvalidOperationException ends the loop like an interrupt, and no more data
                // reaches the model.
                IoLogger.LogThreadInterrupted(ioe.StackTrace);
            }
            finally
            {
                // Runs on every exit path so the watcher does not keep a registry for a thread
                // that has ended.
                ThreadWatcher.Instance.Unregister(ThreadWatcher.Instance.GetCurrentRegistry());
            }
        }

        private void CheckForAndProcessData()
        {
            var data = new List<IDataElement>();
            // Removes every queued item in one pass so the model gets a single batch per tick;
            // null entries are dropped, and an empty queue yields no call to the model.
            lock (ItsDataQueue)
            while (ItsDataQueue.Count > 0)
            {
                ChanalyzerAccessPoint item = ItsDataQueue.Dequeue();
                if (item != null)
                {
                    data.Add(item);
                }
            }

            if(data.Count > 0)
            {
                ItsDataModel.InsertDataElementsInActiveSession(data);
            }
        }

#endregion THREAD

#region EVENT HANDLERS

        private void InitializeMembersAndEventHandlers()
        {
            //wifi events -- specific world events
            _newWifiDataAvailableEventToken = 
                _eventAggregator.GetEvent<RawNetworkDataForExportEvent>()
                    .Subscribe(HandleRawNetworkDataForExportEvent);
        }

        private void CleanupMembersAndEventHandlers()
        {
            _eventAggregator.GetEvent<RawNetworkDataForExportEvent>().Unsubscribe(
                _newWifiDataAvailableEventToken);
        }


        /// <summary>  Method:  This is the eventual event handler, and is 
        /// where the raw data events finally get to their destination.  The 
        /// given wifi data argument here comes from a remote loop, and is 
        /// queued here so that the handler thread can pass it on to the model.
        /// </summary>
        private void HandleRawNetworkDataForExportEvent(List<IRawNetworkData> wifiNetworks)
        {
            // Runs on the thread that publishes the event, while the handler thread dequeues from
            // the same Queue<T>: both lock it.
            foreach(var chanWifiData in wifiNetworks)
            {
                // Direct cast: any element that is not a ChanalyzerAccessPoint throws
                // InvalidCastException here, outside the try block below, and the rest of the list
                // is not queued.
                var accessPoint = new ChanalyzerAccessPoint(chanWifiData);

                try
                {
                    lock (ItsDataQueue) ItsDataQueue.Enqueue(accessPoint);
                }
                catch(Exception ex)
                {
                    IoLogger.LogGeneral("Error processing wifi data:  {0}", ex);                    
                }
            }
        }

#endregion EVENT HANDLERS
    }


    public class UniqueWifiDataPart
    {
        public ChanalyzerAccessPoint  ItsHeaderDataPart { get; set; }
        public int                    ItsRssi           { get; set; }
        public DateTime               ItsTimestamp      { get; set; }
    }
}
