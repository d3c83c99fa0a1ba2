using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.WiFiAnalytics.Services
{
    /// <summary>
    /// Writes the live capture to a pcap file as its packets arrive: the expert controls' Start opens a file in the pcap
    /// writer's capture folder, their Stop and Save Recent Capture (File menu or expert controls) close it, and each
    /// announces whether a capture is being written (<see cref="CaptureToFileInProgress"/>). The Monolith's ProUIComposers
    /// import it and offer each closed file to be saved or discarded.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ContinuousWritePcapService
    {
        /// <summary>
        /// The name the capture files begin with, before the pcap writer's date and time.
        /// </summary>
        private const string CAPTURE_FILE_DESCRIPTION = "Capture";

        private readonly IEventAggregator _eventAggregator;
        private readonly IPcapWriterService _pcapWriterService;
        private readonly object _fileLock = new object();
        private bool _writingFlag;

        [ImportingConstructor]
        public ContinuousWritePcapService(IEventAggregator eventAggregator, IPcapWriterService pcapWriterService)
        {
            _eventAggregator = eventAggregator;
            _pcapWriterService = pcapWriterService;
            _eventAggregator.GetEvent<StartPcapRequestEvent>().Subscribe(StartPcapRequestEventHandler);
            _eventAggregator.GetEvent<StopPcapRequestEvent>().Subscribe(StopPcapRequestEventHandler);
            _eventAggregator.GetEvent<SaveRecentToPcapRequestEvent>().Subscribe(StopPcapRequestEventHandler);
            _eventAggregator.GetEvent<LivePacketCaptureEvent>().Subscribe(LivePacketCaptureEventHandler);
        }

        /// <summary>
        /// The capture file being written, or the last one written (null before the first Start).
        /// </summary>
        public string ItsCaptureFilePath { get; private set; }

        private void StartPcapRequestEventHandler(EventArgs e)
        {
            lock (_fileLock)
            {
                if (_writingFlag)
                    return;

                ItsCaptureFilePath = _pcapWriterService.CreateCaptureFilename(CAPTURE_FILE_DESCRIPTION);
                _writingFlag = _pcapWriterService.StartPacketCaptureFile(ItsCaptureFilePath);
            }

            if (_writingFlag)
                _eventAggregator.GetEvent<CaptureToFileInProgress>().Publish(true);
        }

        /// <summary>
        /// The packets arrive on the packet scanner's processing thread.
        /// </summary>
        private void LivePacketCaptureEventHandler(PacketMetaData packet)
        {
            lock (_fileLock)
            {
                if (_writingFlag)
                    _pcapWriterService.AppendPacketCaptureFile(new[] { packet });
            }
        }

        private void StopPcapRequestEventHandler(EventArgs e)
        {
            lock (_fileLock)
            {
                if (!_writingFlag)
                    return;

                _writingFlag = false;
                _pcapWriterService.ClosePacketCaptureFile();
            }

            _eventAggregator.GetEvent<CaptureToFileInProgress>().Publish(false);
        }
    }
}
