/*
 * Preferences window view model exported by MEF and built on NotificationObject. It exposes the
 * default capture directory as a bindable string that raises PropertyChanged whenever it is set.
 * It also exposes three commands: one to choose that directory, and save and exit commands that
 * take the Window as their parameter. Because of that parameter, a binding has to pass the window
 * itself as CommandParameter. Settings, pcap writing and event aggregation services are held in
 * private fields.
 */
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider;
using RalnoVan.WiFiAnalytics.Core.Models.Time;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Models;
using System.ComponentModel.Composition;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Inssider.Enums;
using RalnoVan.Monolith.Windows.Magpie;
using Magpie.Models;
using RalnoVan.Infrastructure.Models;
using System.Windows.Controls;
using RalnoVan.Monolith.Windows.Enums;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    [Export]
    public class PreferencesWindowViewModel : NotificationObject
    {
        #region: Private member... :

        private IAppSettingsAccessor appSettingsAccessor;
        private IPcapWriterService _pcapFileService;
        private string _defaultCaptureDirectory;
        private DelegateCommand chooseCaptureDirectory;
        private DelegateCommand<Window> saveCommand;
        private DelegateCommand<Window> exitCommand;
        private IEventAggregator _eventAggregator;

        #endregion: Private member... :

        #region :.. Public Properties ..:

        /// <summary>
        /// ChooseCaptureDirectory WPF Button - handles default capture directory functionality.
        /// </summary>
        public DelegateCommand ItsChooseDefaultCaptureDirectory { get; protected set; }

        /// <summary>
        /// Typed to Window, so the binding must supply the window as CommandParameter for the
        /// command to receive it.
        /// </summary>
        public DelegateCommand<Window> ItsSaveCommand { get; protected set; }

        public DelegateCommand<Window> ItsExitCommand { get; protected set; }


        /// <summary>
        /// The setter stores whatever text it gets and raises PropertyChanged every time; no path
        /// check happens here.
        /// </summary>
        public string ItsDefaultCaptureDirectory
        {
            get { return _defaultCaptureDirectory; }
            set
            {
                _defaultCaptureDirectory = value;
                RaisePropertyChanged(() => ItsDefaultCaptureDirectory);
            }
        }

        #endregion
    }
}
