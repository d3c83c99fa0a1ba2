/*
 * Sends desktop notifications through a Growl connector using one process-wide instance. The
 * private constructor prepares three notification types, a queue and a background thread that has
 * not yet started. Initialize registers the application and starts that thread, and
 * SendNotification may be called from any thread to queue a message and signal the thread. The
 * thread drains the queue whenever it is signalled, and Dispose interrupts it to end that loop.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Growl.Connector;
using Growl.CoreLibrary;
using RalnoVan.Diagnostics;
using RalnoVan.Wifi.Resource;
using Resources = RalnoVan.Settings.Resources;

namespace RalnoVan
{
    public class Growler : IDisposable
    {
        /// <summary>
        /// Each value is the index of its type in the notifications array, so the enum order and
        /// the array order must match.
        /// </summary>
        public enum NotificationTypes
        {
            Network = 0,
            Transmitter = 1,
            Other = 2,
        }

        NotificationType[] notifications;
        string myAppName;
        Queue<Notification> myQueue;
        WaitHandle[] myWaitHandles;

        /// <summary>
        /// Created when the class is first used, so every caller of Instance shares one queue and
        /// one sending thread.
        /// </summary>
        static Growler myInstance = new Growler();
        GrowlConnector myGrowler;
        Logger myLogger;
        Thread myPoolingThread;
        ManualResetEvent myReadyEvent;

        Growler()
        {
            myAppName = RM.GetString("ChanPro_View");

            myLogger = new Logger(this);

            notifications = new[]
                                {
                                    new NotificationType("NEW_NETWORKS", RM.GetString("ChanPro_View_NewNetworks"))
                                        {
                                            Icon = Settings.Resources.NewNetwork
                                        },
                                    new NotificationType("NEW_TRANSMITTERS", RM.GetString("ChanPro_View_NewTransmitters"))
                                        {
                                            Icon = Settings.Resources.NewTransmitter
                                        },
                                    new NotificationType("OTHER", RM.GetString("ChanPro_View_OtherNotification"))
                                        {
                                            Icon = Settings.Resources.RalnovanLogo
                                        }
                                };

            myReadyEvent = new ManualResetEvent(false);
            myWaitHandles = new[] {myReadyEvent};
            myQueue = new Queue<Notification>();

            // Being a background thread, it does not keep the process alive; it starts only when
            // Initialize is called.
            myPoolingThread = new Thread(PoolQueue) {IsBackground = true};
        }

        public static Growler Instance
        {
            get
            {
                return myInstance;
            }
        }

        /// <summary>
        /// Must be set before Initialize to change the registered application name; every later
        /// notification reads it again when it is sent.
        /// </summary>
        public string ItsAppName
        {
            get { return myAppName; }
            set { myAppName = value; }
        }

        GrowlConnector ItsGrowler
        {
            get { return myGrowler; }
            set { myGrowler = value; }
        }

        Logger ItsLogger
        {
            get { return myLogger; }
            set { myLogger = value; }
        }

        Thread ItsPoolingThread
        {
            get { return myPoolingThread; }
            set { myPoolingThread = value; }
        }

        ManualResetEvent ItsReadyEvent
        {
            get { return myReadyEvent; }
            set { myReadyEvent = value; }
        }

        #region Disposal

        public void Dispose()
        {
            ItsLogger.Info(RM.GetString("Closing_Instrument"));
            // Interrupt raises ThreadInterruptedException in the sending thread at its next
            // blocking call, which ends the loop; messages still queued are not sent.
            ItsPoolingThread.Interrupt();
        }

        #endregion

        /// <summary>
        /// Must run once before anything is delivered: messages queued earlier wait until the
        /// thread starts here.
        /// </summary>
        public void Initialize()
        {
            ItsGrowler = new GrowlConnector();
            var app = new Application(ItsAppName) {Icon = Settings.Resources.ChanProLogo};
            ItsGrowler.Register(app, notifications);
            ItsPoolingThread.Start();
        }

        public void SendNotification(string message)
        {
            SendNotification(message, NotificationTypes.Other);
        }

        /// <summary>
        /// The enum value selects the registered type; a value outside the three defined ones
        /// throws IndexOutOfRangeException before anything is queued.
        /// </summary>
        public void SendNotification(string message, NotificationTypes type)
        {
            Notification notification = new Notification(ItsAppName, notifications[(int) type].Name,
                                                         null, notifications[(int) type].DisplayName, message);

            lock (myQueue)
            {
                myQueue.Enqueue(notification);
                // Setting the event inside the same lock that the drain loop uses to reset it
                // means a message can never be queued without the event ending up signalled.
                myReadyEvent.Set();
            }
        }

        /// <summary>
        /// Each wakeup dequeues one message at a time until the queue is empty, then resets the
        /// event under the lock and waits again.
        /// </summary>
        void PoolQueue()
        {
            ThreadRegistry.Instance.AddThread();
            try
            {
                for (;;)
                {
                    WaitHandle.WaitAny(myWaitHandles);

                    for (;;)
                    {
                        Notification notification;
                        lock (myQueue)
                        {
                            if (myQueue.Count == 0)
                            {
                                myReadyEvent.Reset();
                                break;
                            }
                            notification = myQueue.Dequeue();
                        }

                        try
                        {
                            // Notify runs outside the lock, so callers can keep queueing while a
                            // message is being delivered.
                            ItsGrowler.Notify(notification);
                        }
                        catch (NullReferenceException e)
                        {
                            ItsLogger.Warn(e.ToString());
                            // A null reference from the connector ends the thread for good; later
                            // messages stay in the queue.
                            return;
                        }
                    }
                }
            }
            catch (ThreadInterruptedException)
            {
            }
            finally
            {
                // The thread always removes itself from the registry, whether it ended by
                // interruption or by return.
                ThreadRegistry.Instance.RemoveThread();
            }
        }
    }
}
