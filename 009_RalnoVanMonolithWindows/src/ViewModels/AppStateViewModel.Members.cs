using System.Collections.Generic;
using System.ComponentModel.Composition;
using Microsoft.Win32;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.Events;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Events;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    public partial class AppStateViewModel
    {
        /// <summary>
        /// The start-up screen follows the program's state: it moves to HasData with the first networks and announces
        /// it (the composer then leaves the start-up screen), and takes every state the program announces (a capture
        /// restart resets it). Its recent files are the recent-capture provider's; opening one, or a capture chosen
        /// with Open, goes through the provider.
        /// </summary>
        [ImportingConstructor]
        public AppStateViewModel(IEventAggregator eventAggregator, IRecentCaptureFileProvider recentCaptureFileProvider)
        {
            _eventAggregator = eventAggregator;
            _recentCaptureFileProvider = recentCaptureFileProvider;
            ItsRecentFilesCollecton = _recentCaptureFileProvider.ItsRecentFilesCollection;
            ItsOpenRecentFileCommand = new DelegateCommand<CaptureFileInfo>(file => _recentCaptureFileProvider.OpenCaptureFile(file.FilePath));
            ItsOpenPcapCommand = new DelegateCommand(OpenPcap);
            _appStateNotificationToken = _eventAggregator.GetEvent<AppStateChangedEvent>().Subscribe(state => ItsAppState = state, true);
            _eventAggregator.GetEvent<EssidCollectionUpdatedEvent>().Subscribe(OnNetworksUpdated, true);
        }

        private void OnNetworksUpdated(ICollection<IEssidDetails> essids)
        {
            if (essids.Count == 0 || ItsAppState == TonicAppState.HasData)
                return;

            ItsAppState = TonicAppState.HasData;
            _eventAggregator.GetEvent<AppStateChangedEvent>().Publish(ItsAppState);
        }

        private void OpenPcap()
        {
            var dialog = new OpenFileDialog { Filter = TextResources.ITS_LOCALIZE_VS_FILTER };
            if (dialog.ShowDialog() == true)
                _recentCaptureFileProvider.OpenCaptureFile(dialog.FileName);
        }
    }
}
