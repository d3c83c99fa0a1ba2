/*
 * Holds the state behind the send-report screen and uploads a technician report. The send command
 * is enabled only while the technician id, customer id and location are all non-blank, and every
 * change to one of them recomputes that state. RefreshStatsInfo must run before a send: it resets
 * the screen through InitializeForChartViewer and loads the stats dictionary that MakeReport
 * needs. SendReport stores the customer id, formats the stats as JSON, posts them through
 * RemoteTechReportSaver, and turns the HTTP result into a status and a display message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Technician.Formatters;
using RalnoVan.Technician.Interfaces;
using RalnoVan.Technician.Windows.Enums;
using RalnoVan.Technician.Windows.Services;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using RestSharp;

namespace RalnoVan.Technician.Windows.ViewModels
{
    [Export]
    class SendReportViewModel : NotificationObject
    {
        private bool m_canSendReportFlag;
        private string m_technicianId;
        private string m_customerId;
        private readonly IAppSettingsAccessor m_accessor;
        private readonly ITechStatsBuilder m_builder;
        private readonly ICustomerIDProvider m_customerIdProvider;
        private IRegistryIO m_registryAccessObject;
        private string m_statusString;
        private SendReportStatusEnum m_status;
        private bool m_showProgressFlag;
        private string m_location;
        private ObservableCollection<string> m_roomPresets;
        /// <summary>
        /// Used as the room presets whenever no "TechRoomPresetsKey" export is supplied to the
        /// constructor.
        /// </summary>
        internal readonly string[] DefaultPresets = { "Bedroom", "Dining room", "Porch" };
        private Dictionary<string, string> m_stats;
        private string m_signal;
        private const string TECHNICIAN_ID = "technicianId";
        private DelegateCommand m_sendReportCommand;

        /// <summary>
        /// Setting this directly does not raise CanExecuteChanged; EnableDisableCommandExecute sets
        /// it and also notifies the command.
        /// </summary>
        public bool ItsCanSendReportFlag
        {
            get { return m_canSendReportFlag; }
            set
            {
                m_canSendReportFlag = value;
                RaisePropertyChanged(() => ItsCanSendReportFlag);
            }
        }

        public string ItsTechnicianId
        {
            get { return m_technicianId; }
            set
            {
                // Returning early on an unchanged value avoids rewriting the stored setting and
                // re-evaluating the command when the same id is bound again.
                if (string.Equals(value, m_technicianId))
                {
                    return;
                }
                m_technicianId = value;
                m_accessor.WriteDefaultSetting(TECHNICIAN_ID, m_technicianId);
                EnableDisableCommandExecute();
                RaisePropertyChanged(() => ItsTechnicianId);
            }
        }

        public string ItsCustomerId
        {
            get { return m_customerId; }
            set
            {
                m_customerId = value;
                EnableDisableCommandExecute();

                RaisePropertyChanged(() => ItsCustomerId);
            }
        }

        public string ItsLocation
        {
            get { return m_location; }
            set
            {
                m_location = value;
                EnableDisableCommandExecute();

                RaisePropertyChanged(() => ItsLocation);
            }
        }

        public SendReportStatusEnum ItsStatus
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged(() => ItsStatus);
            }
        }

        public string ItsDisplayStatus
        {
            get { return m_statusString; }
            set
            {
                m_statusString = value;
                RaisePropertyChanged(() => ItsDisplayStatus);
            }
        }

        public bool ItsShowProgressFlag
        {
            get { return m_showProgressFlag; }
            set
            {
                m_showProgressFlag = value;
                RaisePropertyChanged(() => ItsShowProgressFlag);
            }
        }

        public DelegateCommand ItsSendReportCommand
        {
            get { return m_sendReportCommand; }
            set { m_sendReportCommand = value; }
        }

        /// <summary>
        /// Each access builds a new saver, so the URL and API key are read again on every upload;
        /// it depends on m_registryAccessObject, which InitAccessCommands assigns.
        /// </summary>
        protected virtual RemoteTechReportSaver ReportSaver => new RemoteTechReportSaver(TechnicianApiStringProvider.GetRemoteUrl(), TechnicianApiStringProvider.GetApiKey(m_registryAccessObject));

        public ObservableCollection<string> ItsRoomPresets
        {
            get { return m_roomPresets; }
            set
            {
                m_roomPresets = value;
                RaisePropertyChanged(() => ItsRoomPresets);
            }
        }

        public string ItsSignal
        {
            get { return m_signal; }
            private set
            {
                m_signal = value;
                RaisePropertyChanged(() => ItsSignal);
            }
        }

        [ImportingConstructor]
        internal SendReportViewModel(
            IAppSettingsAccessor appSettingsAccessor,
            ITechStatsBuilder builder,
            ICustomerIDProvider customerIdProvider,
            [Import("TechRoomPresetsKey", AllowDefault = true)] IEnumerable<string> roomPresets = null)
        {
            m_accessor = appSettingsAccessor;
            m_builder = builder;
            m_customerIdProvider = customerIdProvider;
            ItsRoomPresets = roomPresets != null ? new ObservableCollection<string>(roomPresets) : new ObservableCollection<string>(DefaultPresets);
            InitAccessCommands();
        }

        private void InitAccessCommands()
        {
            // The command must exist before ItsTechnicianId is set, because that setter calls
            // EnableDisableCommandExecute, which calls RaiseCanExecuteChanged on it.
            ItsSendReportCommand = new DelegateCommand(SendReport, CanSendReport);
            // The last saved technician id is restored here; its setter writes the value back only
            // if it differs from the null starting field.
            ItsTechnicianId = m_accessor.ReadDefaultSetting<string>(TECHNICIAN_ID);
            m_registryAccessObject = new RegistryIO();
        }

        internal void InitializeForChartViewer()
        {
            ItsCanSendReportFlag = false;
            ItsShowProgressFlag = false;
            // Clearing the location means the send flag is always false after this reset, even
            // once the customer id below is filled, until the user enters a location.
            ItsLocation = string.Empty;
            ItsSignal = string.Empty;
            ItsCustomerId = m_customerIdProvider.GetID();
            ItsStatus = SendReportStatusEnum.Unknown;
            ItsDisplayStatus = ReportStatusMessageProvider.GetStatusMessage(ItsStatus);
        }

        private bool CanSendReport()
        {
            return ItsCanSendReportFlag;
        }

        /// <summary>
        /// The customer id is stored before the upload starts, so it is kept even when the upload
        /// fails.
        /// </summary>
        internal async void SendReport()
        {
            ItsShowProgressFlag = true;
            m_customerIdProvider.UpdateID(ItsCustomerId);

            // StartNew returns a Task<Task>. Unwrap makes the await wait for the upload itself,
            // so its failures are observed here.
            try
            {
                // Because of ConfigureAwait(false), the code after this await, including the catch
                // block, may run on a thread-pool thread.
                await Task.Factory.StartNew<Task>(StartUploadReport).Unwrap().ConfigureAwait(false);
            }
            catch (Exception)
            {
                // This covers any exception from the upload, including the
                // InvalidOperationException from MakeReport when RefreshStatsInfo has not run.
                ItsStatus = SendReportStatusEnum.FailedToUpload;
                ItsDisplayStatus = ReportStatusMessageProvider.GetStatusMessage(ItsStatus);
            }
        }

        internal async Task UploadReportAsync()
        {
            ItsStatus = SendReportStatusEnum.UploadingData;
            ItsDisplayStatus = ReportStatusMessageProvider.GetStatusMessage(ItsStatus);
            var report = MakeReport(new TechDataJsonFormatter());

            var response = await ReportSaver.SaveReportAsync(report);

            // Only 204 NoContent counts as success; for example a 200 OK response still leads to
            // FailedToUpload.
            ItsStatus = response.StatusCode == System.Net.HttpStatusCode.NoContent
                ? SendReportStatusEnum.Uploaded
                : SendReportStatusEnum.FailedToUpload;

            // The server's status description is passed along so it can be used in the message
            // shown to the user.
            ItsDisplayStatus = ReportStatusMessageProvider.GetStatusMessage(ItsStatus, response.StatusDescription);
        }

        internal T MakeReport<T>(ITechDataFormatter<T> formatter)
        {
            // m_stats is assigned only by RefreshStatsInfo, so a report cannot be built before the
            // stats have been loaded.
            if (m_stats == null)
            {
                throw new InvalidOperationException("To call MakeReport, you must first call InitForChartViewer and then RefreshStatsInfo");
            }

            // The report nests the stats under "data", next to the technician and customer ids.
            var report = new Dictionary<string, object>() { { "tech_id", ItsTechnicianId }, { "cust_id", ItsCustomerId } };
            // This writes into the dictionary returned by the builder itself, and a null location
            // is stored as an empty string.
            m_stats["location"] = ItsLocation ?? string.Empty;
            report.Add("data", m_stats);

            return formatter.Format(report);
        }

        private void EnableDisableCommandExecute()
        {
            // For example, technician "T1", customer "C9" and location "  " give false, because
            // whitespace-only values count as blank.
            ItsCanSendReportFlag = !string.IsNullOrWhiteSpace(ItsTechnicianId) && !string.IsNullOrWhiteSpace(ItsCustomerId) && !string.IsNullOrWhiteSpace(ItsLocation);
            ItsSendReportCommand.RaiseCanExecuteChanged();
        }

        internal bool CanRefreshStatsInfo()
        {
            // Whether stats can be refreshed is decided entirely by the builder.
            return m_builder.CanBuild();
        }

        internal void RefreshStatsInfo()
        {
            InitializeForChartViewer();
            // The builder's result is kept as m_stats and later reused by MakeReport.
            m_stats = m_builder.Build();

            if (m_stats.ContainsKey("signal_strength_dbm"))
            {
                // For example, a stored value of -70 displays as "-70dbm"; if the key is missing,
                // ItsSignal keeps the empty string set by the reset above.
                ItsSignal = $"{m_stats["signal_strength_dbm"]}dbm";
            }
        }

        private Task StartUploadReport()
        {
            // This gives StartNew a Func<Task> that returns the upload task, which SendReport then
            // unwraps.
            return UploadReportAsync();
        }
    }
}
