/*
 * Loads a data file into the analyzer on a background worker and adjusts the form's menus, panels
 * and title around that load. Open requests come either from the open-file dialog or from
 * WM_COPYDATA messages sent by another window, and both paths lead to OpenFile. OnDataModelChanged
 * clears the old analyzer state, finds the file's model type, switches to Spectrum when needed,
 * calls DisableDragAndNotify and starts a worker. That worker's completion handler,
 * OnDataLoadCompleted, ends the model's load and, unless the load was cancelled, calls
 * EnableDragAndNotify, so the dragAllowed flag brackets each load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Chanalyzer.Helpers;
using RalnoVan.Event;
using RalnoVan.Helper;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Provisioning.Models;
using RalnoVan.ReportBuilder.Event;

namespace Chanalyzer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// EndLoad and the tab refresh run before the cancellation check, so they happen on every
        /// completion; only an uncancelled load shows the second panel, dismisses a visible action
        /// form, refreshes spectrum parts and re-enables drag.
        /// </summary>
        private void OnDataLoadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IDataModel dataModel = GetDataModel();
            dataModel.EndLoad();
            RefreshTabControlState();
            if (e.Cancelled)
            {
                return;
            }

            splitContainer.Panel2Collapsed = false;
            if (GetDataStoreActionForm().Visible)
            {
                FindAndApplyMenuItem(StringResources.LookupString(38286), false);
                UpdateMenuState();
                SelectTab(null);
                GetDataStoreActionForm().Hide();
            }

            // This reads the provider's current type, which SwitchDataModelType set before the
            // load started when the file was Spectrum.
            if (GetDataModelProvider().DataModelType == DataModelType.Spectrum)
            {
                UpdateStartupMenuState();
                GetInterfererIdentifierController().Refresh();
            }

            wifiAdapterMenuItem.Enabled = false;
            EnableDragAndNotify();
        }

        /// <summary>
        /// This is the playback menu state: it disables the export, spectrum, channel, resume and
        /// diagnostics items and also hides diagnostics.
        /// </summary>
        private void UpdateMenuState()
        {
            BuildDeviceMenu(GetDataStoreFlag());
            diagnosticsMenuItem.Visible = false;
            exportMenuItem2.Enabled = false;
            // The chart state depends on there being more than one session; a SessionCount of 1
            // gives false and 2 gives true.
            bool hasSessions = GetSessionManagerController().SessionCount > 1;
            chartController.ApplyState(hasSessions);
            diagnosticsMenuItem.Enabled = false;
            spectrumMenuItem.Enabled = false;
            channelMenuItem.Enabled = false;
            resumeMenuItem.Enabled = false;
        }

        // Start-up and reset calls (true) take the start-up update; calls after a session plays (false) the playback one.
        private void UpdateMenuState(bool startup) { if (startup) UpdateStartupMenuState(); else UpdateMenuState(); }

        /// <summary>
        /// This mostly reverses UpdateMenuState: export, resume, channel and diagnostics become
        /// enabled and diagnostics is shown, while spectrum stays disabled.
        /// </summary>
        private void UpdateViewState()
        {
            BuildDeviceMenu(false);
            exportMenuItem2.Enabled = true;
            spectrumMenuItem.Enabled = false;
            resumeMenuItem.Enabled = true;
            diagnosticsMenuItem.Visible = true;
            diagnosticsMenuItem.Enabled = true;
            channelMenuItem.Enabled = true;
        }

        private void OnOpenFileClicked(object sender, EventArgs e)
        {
            if (!dragAllowed)
            {
                return;
            }

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.Filter = StringResources.LookupString(38124);
            dialog.Title = StringResources.LookupString(38022);
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so browsing to another folder does not change how relative paths resolve.
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            OpenFile(dialog.FileName);
        }

        /// <summary>
        /// The order of steps matters: confirm, clear the old data, detect the type, switch the
        /// model, disable drag, then start the worker. A ConfirmClose result of true stops
        /// everything before any state is cleared.
        /// </summary>
        private void OnDataModelChanged(string fileName, bool addToSessions)
        {
            if (ConfirmClose())
            {
                return;
            }

            RefreshAnalyzerState();
            // A result of None ends the method here, after RefreshAnalyzerState has already
            // emptied the stores.
            DataModelType fileType = DataModelExtensions.GetDataModelTypeFromFeatureManifest(GetDataModel(), fileName);
            if (fileType == DataModelType.None)
            {
                return;
            }

            // Only Spectrum triggers a switch; any other detected type keeps the current model
            // type.
            if (fileType == DataModelType.Spectrum)
            {
                SwitchDataModelType(DataModelType.Spectrum);
            }

            DisableDragAndNotify();

            // Each load gets a new worker, and the file name reaches OnDataLoadWork as the DoWork
            // argument. The lines after RunWorkerAsync run while the load is still in progress.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(OnDataLoadWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnDataLoadCompleted);
            worker.RunWorkerAsync(fileName);

            if (addToSessions)
            {
                eventAggregator.GetEvent<PlaybackDataSourceChangedEvent>().Publish(fileType);
                UpdateSavedSessions(fileName);
            }

            playbackUserControl.Enabled = false;
            deviceFinderController.Stop();
            // The title is built by filling a looked-up format string with a setting value and the
            // file name stripped of its directory.
            Text = string.Format(StringResources.LookupString(38751),
                appSettings.ReadDefaultSetting<string>(StringResources.LookupString(38761)),
                Path.GetFileName(fileName));
        }

        private void HandleCopyData(Message message)
        {
            // WM_COPYDATA is the Win32 message a process uses to hand a block of data to another
            // window; here that data carries a file path.
            const int WM_COPYDATA = 0x004A;

            if (message.Msg != WM_COPYDATA)
            {
                return;
            }

            // While dragAllowed is cleared (a load runs), open requests from other windows are
            // dropped, the same as the open-file menu command.
            if (!dragAllowed)
            {
                return;
            }

            NativeMethods.CopyDataStruct copyData =
                (NativeMethods.CopyDataStruct)message.GetLParam(typeof(NativeMethods.CopyDataStruct));
            // The payload must be exactly the size of the marshalled string struct; any other size
            // is ignored.
            if (copyData.cbData != Marshal.SizeOf(typeof(NativeMethods.StringMarshalStruct)))
            {
                return;
            }

            string fileName = ((NativeMethods.StringMarshalStruct)Marshal.PtrToStructure(copyData.lpData,
                typeof(NativeMethods.StringMarshalStruct))).Message;
            OpenFile(fileName);
        }

        private void OpenReport(string url)
        {
            User user = GetAuthenticationService().CurrentUser;
            // The report opens when there is a valid current user or when an access token exists;
            // otherwise nothing is published.
            if ((user != null && GetAuthenticationService().CurrentUser.IsValid) ||
                GetAuthenticationService().AccessToken != null)
            {
                eventAggregator.GetEvent<OpenReportEvent>().Publish(new OpenReportEventArgs(url));
            }
        }

        /// <summary>
        /// The interferer store is cleared only in Spectrum mode, and the component store only when
        /// it holds components.
        /// </summary>
        private void RefreshAnalyzerState()
        {
            GetDataModel().Clear();
            GetSecondaryDataModel().Clear();
            GetSweepDeviceManager().Clear();
            DataStoreConnections.Wifi.Clear();
            if (GetDataModelProvider().DataModelType == DataModelType.Spectrum)
            {
                DataStoreConnections.Interferer.Clear();
            }

            if (sweepDeviceComponentsStore.HasComponents)
            {
                sweepDeviceComponentsStore.Clear();
            }
        }

        /// <summary>
        /// ApplyDataModelType and UpdateDataModelVisibility always run. The remaining steps run
        /// only when the provider's type differs; for example, switching to Spectrum while already
        /// in Spectrum stops after the first two calls.
        /// </summary>
        private void SwitchDataModelType(DataModelType dataModelType)
        {
            ApplyDataModelType(dataModelType);
            UpdateDataModelVisibility(dataModelType);
            if (GetDataModelProvider().DataModelType == dataModelType)
            {
                return;
            }

            SetDataModelType(dataModelType);
            SetDataModel(GetDataModelProvider().GetDataModel(dataModelType));
            DataModelSettings.SaveDataModelType(dataModelType);
            ApplyDensityProcessorState(dataModelType);
            UpdateDataModelMenuChecks(dataModelType);
        }

        private void UpdateDataModelMenuChecks(DataModelType dataModelType)
        {
            // Only Spectrum sets both band checks; other types leave them as they are.
            if (dataModelType == DataModelType.Spectrum)
            {
                band24MenuItem.Checked = true;
                band5MenuItem.Checked = true;
            }
        }

        private void ApplyAnalyzerState()
        {
            DisableDragAndNotify();
            // The sweep devices are disabled and a loading status is shown only when at least one
            // device exists.
            if (GetSweepDeviceManager().DeviceCount > 0)
            {
                SetSweepDevicesEnabled(false);
                ShowStatusImage(Strings.GetString(StringResources.LookupString(38777)), Images.Loading);
            }

            StartBackgroundWork();
            Text = appSettings.ReadDefaultSetting<string>(StringResources.LookupString(38666));
            playbackUserControl.Enabled = true;
        }

        private void ShowStatusImage(string message, Image image)
        {
            // The message is shown with this form as owner, and then the icon, barber pole, panel
            // and label are each made visible.
            var actionForm = GetDataStoreActionForm();
            actionForm.ShowMessage(message, this, image);
            actionForm.iconPictureBox.Visible = true;
            actionForm.barberPolePictureBox.Visible = true;
            actionForm.rootPanel.Visible = true;
            actionForm.messageLabel.Visible = true;
        }

        private void StartBackgroundWork()
        {
            // This worker pairs OnBackgroundWork with OnBackgroundWorkCompleted and passes no
            // argument.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(OnBackgroundWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnBackgroundWorkCompleted);
            worker.RunWorkerAsync();
        }
    }
}
