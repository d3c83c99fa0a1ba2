using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using System.Diagnostics;

namespace RalnoVan.Capture.Backend.Services
{
    /// <summary>
    /// Keeps a rolling buffer of recent packets and, when asked, saves it to a file or records into
    /// a file that starts with the buffered packets.
    /// </summary>
    [Export]
    public   class BufferedCaptureService : IPartImportsSatisfiedNotification, IDisposable
    {
        #region Private fields and variables

        /// <summary>
        /// PacketScanner instance required to stream Packets connectivity between NIC and Timer 
        /// </summary>
        [Import]
        private PacketScannerService _packetScanner = null;

        /// <summary>
        /// IPcapWriterService instance is used for writing PacketMetaData streams connectivity between NIC and Timer
        /// </summary>
        private IPcapWriterService _pcapWriterService = null;

        /// <summary>
        /// Blocking queue to hold the bits when interacting with mulitiple Packets data
        /// </summary>
        private BlockingCollection<PacketMetaData> _packetQueue = null;

        /// <summary>
        /// bool to indicate that the packet queue has been created
        /// </summary>
        private bool _isInitialized = false;

        /// <summary>
        /// bool to indicate  Capture is is running  or is  it stopped
        /// </summary>
        private bool _isCapturing;

        /// <summary>
        /// store the file name of the last save or capture
        /// </summary>
        private string _pcapFilename;

        /// <summary>
        /// Thread for Packet Scanning in background
        /// </summary>
        private Thread _inflowPacketThread;
        #endregion

        #region Public fields and variables

        /// <summary>
        /// Property that stores the filename passed in as a parameter when StartPacketCaptureAsync or SaveBufferToFileAsync is called
        /// </summary>
        public string ItsPcapFilename
        {
            get { return _pcapFilename; }
            private set { _pcapFilename = value; }
        }
        #endregion

        #region Constructor


        /// <summary>
        /// consturctor that inject dependencies to constructor of the class
        /// </summary>
        /// <param name="pcapWriterService"></param>
        [System.ComponentModel.Composition.ImportingConstructor]
        public BufferedCaptureService(IPcapWriterService pcapWriterService)
        {
            this._pcapWriterService = pcapWriterService;

            // On non-NT platforms the queue is never created and _isInitialized stays false.
            if (Environment.OSVersion.Platform >= PlatformID.Win32NT)
            {
                this.InitializeQueue();
            }
        }

        #endregion

        #region Public Types

        /// <summary>
        /// Method that indicates all import fields have been populated
        /// </summary>
        public void OnImportsSatisfied()
        {
            // The scanner is a field import, so it is only set here and not in the constructor.
            if (Environment.OSVersion.Platform >= PlatformID.Win32NT)
            {
                _packetScanner.NewPacket += new ProcessPacket(BufferedCaptureService_NewPacket);
                this.Start();
            }
        }

        /// <summary>
        ///  Async method to Start Write packets(PacketMetaData) to a file specified by parameter
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public async Task SaveBufferToFileAsync(string fileName)
        {
            await Task.Run(() => SaveAndWritingPacket(fileName)).ConfigureAwait(false);
            // Set only after the write returns; if it throws, the property keeps the previous
            // name.
            this.ItsPcapFilename = fileName;
        }

        /// <summary>
        ///  Async method to Start Packet Capture operation
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public async Task StartPacketCaptureAsync(string fileName)
        {
            await Task.Run(() => SaveandPacketCapturing(fileName)).ConfigureAwait(false);
            this.ItsPcapFilename = fileName;
        }

        /// <summary>
        /// Async method to Stop  Packet Capture operation
        /// </summary>
        /// <returns></returns>
        public async Task<bool> StopPacketCaptureAsync()
        {
            // When not recording nothing is touched and the buffering thread keeps running.
            if (!this._isCapturing)
            {
                return false;
            }

            await Task.Run(() => Terminate()).ConfigureAwait(false);
            return true;
        }

        #endregion


        #region Private Types  Routines

        /// <summary>
        /// Create the blocking queue that buffers incoming packets
        /// </summary>
        private void InitializeQueue()
        {
            this._packetQueue = new BlockingCollection<PacketMetaData>();
            this._isInitialized = true;
        }

        /// <summary>
        /// Go with End to End Packet flow
        /// </summary>
        /// <param name="packetMetaData"></param>
        private void BufferedCaptureService_NewPacket(PacketMetaData packetMetaData)
        {
            // Packets arriving before the queue exists, or after adding is completed, are dropped.
            if (this._isInitialized)
            {
                if (!_packetQueue.IsAddingCompleted)
                {
                    _packetQueue.Add(packetMetaData);
                }
            }
        }


        /// <summary>
        /// Give birth of a new Thread
        /// </summary>
        private void Start()
        {
            if (this._inflowPacketThread != null && this._inflowPacketThread.IsAlive)
            {
                Debug.WriteLine(Resource.cThreadIsAlreadyRunning);
                return;
            }

            this._inflowPacketThread = new Thread(Listen);
            this._inflowPacketThread.Start();
        }

        /// <summary>
        /// Stop the thread  by interuptng it 
        /// </summary>
        private void Stop()
        {
            if (this._inflowPacketThread != null && this._inflowPacketThread.IsAlive)
            {
                this._inflowPacketThread.Interrupt();
                // Waits up to 125 ms for the listener to exit after the interrupt before aborting
                // it.
                if (!this._inflowPacketThread.Join(125))
                {
                    this._inflowPacketThread.Abort();
                }
            }
            else
            {
                Debug.WriteLine(Resource.cThreadIsAlreadyStopped);
                return;
            }

            // Cleared only after a running thread was stopped, so Start always creates a fresh
            // thread.
            this._inflowPacketThread = null;
        }
      
        /// <summary>
        /// This method listens to packets from blocking collection  with in a Thread
        /// </summary>
        private void Listen()
        {
            while (!this._packetQueue.IsAddingCompleted)
            {
                try
                {
                    // The 1 ms sleep keeps the loop from spinning and is where Interrupt from Stop
                    // lands, ending the thread through the catch below.
                    Thread.Sleep(1);
                    if (this._isCapturing)
                    {
                        QueueToPcapFile();
                    }
                    else
                    {
                        DiscardStalePackets();
                    }

                }
                catch (ThreadInterruptedException e)
                {
                    return;
                }
                catch (ThreadAbortException e)
                {
                    return;
                }

               
            }

        }

        /// <summary>
        /// Dequeue and drop packets from the blockingQueue that are older than the buffer window
        /// </summary>
        private void DiscardStalePackets()
        {
            DateTime timeLasted = DateTime.Now;
            // The cutoff is 10 ms before now, e.g. a pass at 12:00:00.050 drops packets stamped
            // before 12:00:00.040.
            DateTime expiry = timeLasted.AddMilliseconds(-10);
            PacketMetaData dataPacket = null;
            bool isData;

            // Ends on an empty queue or on the first packet stamped at or after the cutoff.
            do
            {
                try
                {
                    // Only the oldest packet is looked at; it is taken only when it is older than
                    // the cutoff, so fresh packets stay in the buffer.
                    isData = false;
                    foreach (PacketMetaData oldest in this._packetQueue)
                    {
                        isData = oldest.Timestamp < expiry;
                        break;
                    }
                    if (isData)
                    {
                        isData = this._packetQueue.TryTake(out dataPacket);
                    }
                }
                catch (InvalidOperationException)
                {
                    Debug.WriteLine("The packet queue can no longer be read.");
                    return;
                }

            } while (isData && dataPacket.Timestamp < expiry);
        }

        /// <summary>
        /// Writing pcapnderData from blockingQueue by dequining it and search for first available
        /// </summary>

        private void QueueToPcapFile()
        {
            int count = this._packetQueue.Count;
            PacketMetaData[] packetMetaData = new PacketMetaData[count];
            

            PacketMetaData tempData = null;

            bool isDataAvailable = true;
            
            int index=0;

            // The count is taken once, so packets added while draining wait for the next pass; the
            // single & evaluates both sides before the loop test.
            while ((index < count) & isDataAvailable)
            {
                isDataAvailable = this._packetQueue.TryTake(out tempData);
                if (isDataAvailable)
                {
                    packetMetaData[index] = tempData;
                }
                ++index;
            }

            this._pcapWriterService.Write(packetMetaData);

        }



        /// <summary>
        ///  Write the current buffer to the given file
        /// </summary>
        /// <param name="fileName"></param>
        private void SaveAndWritingPacket(string fileName)
        {
            // The listener is stopped first so it cannot drain or drop packets while the buffer is
            // copied.
            this.Stop();

            bool wasCapturing = this._isCapturing;
            this._isCapturing = false;

            try
            {
                // ToArray copies the buffer without removing anything, so buffering goes on with the
                // same packets after the save.
                PacketMetaData[] packetMetaData = this._packetQueue.ToArray();

                this._pcapWriterService.Write(packetMetaData, fileName);
            }
            finally
            {
                this._isCapturing = wasCapturing;
                this.Start();
            }
        }
        /// <summary>
        ///  Start Packet Scanning and writing 
        /// </summary>
        /// <param name="fileName"></param>
        private void SaveandPacketCapturing(string fileName)
        {

            // Stopped before switching to capture mode so the listener never drains into a file
            // that is not yet open.
            this.Stop();

            try
            {
                // Opened before the drain so the buffered packets come first in the file, ahead of
                // those the listener writes later.
                this._pcapWriterService.Open(fileName);

                this._isCapturing = true;

                this.QueueToPcapFile();
            }
            finally
            {
                this.Start();
            }


        }
        /// <summary>
        /// Flush the remaining packets, close the capture file and go back to buffering
        /// </summary>
         private void Terminate()
        {
            // Stopping first guarantees this flush is the last write before Close.
            this.Stop();
            // Writes packets queued since the listener's last pass, so they end up in the file
            // before it is closed.
            this.QueueToPcapFile();
            this._pcapWriterService.Close();
            this._isCapturing = false;
            this.Start();
        }
        #endregion


        #region Dispose Pattern

        /// <summary>
        /// Stops the listener before disposing the queue it reads from.
        /// </summary>
        public void Dispose()
        {
            {
                this.Stop();
                if (this._packetQueue != null)
                {
                    try
                    {
                        this._packetQueue.Dispose();
                    }
                    catch (ObjectDisposedException ex)
                    {

                    }
                }
            }
        }

        #endregion

    }

}
