/*
 * Sets up the main form's data model, layout groups, chart wiring and menus, and produces a text
 * report of the loaded sweep data. At startup, RunStartupSequence fixes the data-model type to
 * Sweep, gets the model from the provider, opens both SQL stores and loads the model, fills
 * default sweep components when the store is empty, and recreates the two density processors from
 * the kernel. OnLoad then subscribes to events, restores the UI and replays any remembered device
 * list. RefreshTabControlState uses mainChromeGroup, so BuildHideableGroups has to run before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Interop;
using RalnoVan.Controller;
using RalnoVan.Diagnostics;
using RalnoVan.Helper;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Resources;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;
using RalnoVan.ViewModel;
using RalnoVan.WiSpy.Interfaces;
using Ninject;

namespace Chanalyzer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The type is set first and then read back through GetDataModelType, so every later step
        /// gets the same value; the model is set before ApplyDataModelType calls Load on it.
        /// </summary>
        private void RunStartupSequence()
        {
            timeSpanSynchronizer.Start();

            SetDataModelType(DataModelType.Sweep);
            SweepDeviceComponentsStore.CurrentDataModelType = GetDataModelType();
            SetDataModel(GetDataModelProvider().GetDataModel(GetDataModelType()));
            ApplyDataModelType(GetDataModelType());
            UpdateDataModelVisibility(GetDataModelType());
            ApplyDensityProcessorState(GetDataModelType());
        }

        private void BuildHideableGroups()
        {
            // The layout collects the chrome controls, is stored in mainChromeGroup, and is used
            // again by RefreshTabControlState.
            MainFormLayout layout = new MainFormLayout();
            layout.SetMainPanel(headerPanel);
            layout.SetPanelHideable(GetDeviceFinderView());
            layout.SetMenuStrip(menuStrip);
            layout.SetFloatingButton(trialButton);
            layout.SetStatusStrip(statusStrip);
            layout.SetTrialMenuBar(trialMenuBar);
            layout.SetTrialHideable(tabControl);
            mainChromeGroup = layout;

            // License state is applied only after every part is registered, so it reaches all of
            // them.
            mainChromeGroup.ApplyLicenseState(GetAuthenticationService().License, GetAuthenticationService().User);
        }

        private void BuildSessionGroups()
        {
            // The check state is read from the default settings before the menu item is given to
            // the controller.
            autoRefreshMenuItem.Checked = appSettings.ReadDefaultSetting<bool>(StringResources.LookupString(39563));

            ChartController controller = new ChartController();
            controller.SetLeftPanel(leftPanel);
            controller.SetRightPanel(rightPanel);
            controller.SetPrimarySessionNameBar(sessionNameBar);
            controller.SetSecondarySessionNameBar(sessionNameBarAlt);
            controller.SetPrimaryStatusLabel(statusLabel);
            controller.SetSecondaryStatusLabel(connectionStatusLabel);
            controller.SetToolStrip(toolStrip);
            controller.SetToolStripLabel(toolStripLabel);
            controller.SetActionButton(actionButton);
            controller.SetAutoRefreshMenuItem(autoRefreshMenuItem);
            controller.SetPrimaryView(densityView);
            controller.SetSecondaryView(secondaryWaterfallPlaybackView);
            controller.SetSessionManagerView(sessionManagerView);
            chartController = controller;
        }

        private void ApplyDataModelType(DataModelType dataModelType)
        {
            // Any type other than Sweep throws before a store is opened, so nothing is left
            // half-open.
            if (dataModelType != DataModelType.Sweep)
            {
                throw new NotSupportedException();
            }

            // Both stores are opened before Load, so the model can read from them.
            GetSweepDeviceSqlStore().Open();
            GetWifiSqlStore().Open();
            GetDataModel().Load();
        }

        private void UpdateDataModelVisibility(DataModelType dataModelType)
        {
            // Defaults are loaded only when the store is empty, so components that are already
            // present are kept.
            if (dataModelType == DataModelType.Sweep && sweepDeviceComponentsStore.IsEmpty)
            {
                sweepDeviceComponentsStore.LoadDefaults();
            }
        }

        private void ApplyDensityProcessorState(DataModelType dataModelType)
        {
            // The null-conditional calls cover the first run, when no processors exist yet; later
            // runs dispose the old pair before replacing it.
            primaryDensityProcessor?.Dispose();
            secondaryDensityProcessor?.Dispose();

            primaryDensityProcessor = RalnoVan.Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<SweepDeviceDensityDataProcessor>();
            secondaryDensityProcessor = RalnoVan.Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<SweepDeviceDensityDataProcessor>();

            // Only this flag tells the two processors apart once they have been created.
            primaryDensityProcessor.IsPrimary = true;
            secondaryDensityProcessor.IsPrimary = false;
        }

        private StringBuilder BuildSweepDataReport()
        {
            List<IDataElement> dataElements = DataElementRepository.Current.Elements;

            // Locking the list's SyncRoot keeps other code that takes the same lock from changing
            // the elements while the report is written.
            lock (((ICollection)dataElements).SyncRoot)
            {
                StringBuilder builder = new StringBuilder();
                // The report has a header, then one row of step frequencies, then one row per data
                // element.
                builder.Append(StringResources.LookupString(40293));

                // If the session info is not sweep info, NULL is used, and its NumberOfSteps then
                // controls how many frequency columns are written.
                SweepDeviceSessionInfo sessionInfo = GetDataModel().SessionInfo as SweepDeviceSessionInfo ?? SweepDeviceSessionInfo.NULL;
                for (int i = 0; i < sessionInfo.NumberOfSteps; i++)
                {
                    // Only i * StepSize is divided, not the sum: with i = 3 and StepSize 500, the
                    // value 1500 is divided before it is added to StartFrequency.
                    builder.AppendFormat(StringResources.LookupString(40303),
                        sessionInfo.StartFrequency + i * sessionInfo.StepSize / EmbeddedResources.GetSingleValue(1));
                }
                builder.AppendLine();

                foreach (IDataElement dataElement in dataElements)
                {
                    // Every row starts with the timestamp, so an element that is not a sweep
                    // element gives a row that holds only its timestamp.
                    builder.AppendFormat(StringResources.LookupString(40309), dataElement.Timestamp);

                    SweepDataElement sweepDataElement = dataElement as SweepDataElement;
                    if (sweepDataElement != null)
                    {
                        // Each amplitude byte is an index into AmplitudeTable, not the value that
                        // gets written.
                        foreach (byte amplitudeIndex in sweepDataElement.Amplitudes)
                        {
                            builder.AppendFormat(StringResources.LookupString(40303), sessionInfo.AmplitudeTable[amplitudeIndex]);
                        }
                    }
                    builder.AppendLine();
                }

                return builder;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises the Load event before the form's own setup runs.
            base.OnLoad(e);

            SubscribeToEvents();
            RestoreUiState();
            // This comes after subscribing, so the replayed device list goes through the same
            // handler as live changes.
            NotifyStickyDevices();
        }

        private void NotifyStickyDevices()
        {
            // Returns the last published device list, or null when none has been published.
            IList<ISweepDevice> sweepDevices = eventAggregator.GetStickyEvent<IList<ISweepDevice>>();
            if (sweepDevices != null)
            {
                OnSweepDevicesChanged(sweepDevices);
            }
        }

        private void HandleAboutMenuClick(object sender, EventArgs e)
        {
            // A new controller is created on each click and replaces the previous reference.
            aboutScreenController = new AboutScreenController(
                appSettings.ReadDefaultSetting<string>(StringResources.LookupString(39941)),
                appSettings.ReadDefaultSetting<string>(StringResources.LookupString(39963)),
                Assembly.GetExecutingAssembly().GetName().Version,
                Environment.Version,
                GetAuthenticationService().License,
                GetAuthenticationService().User,
                GetSweepDeviceManager().Devices.ToList());
            aboutScreenController.Show();
        }

        private void HandleHardwareInfoClick(object sender, EventArgs e)
        {
            HardwareInfoWindowView hardwareInfoWindow = new HardwareInfoWindowView();
            // Making the form's handle the owner of the WPF window keeps the dialog tied to the
            // main form.
            new WindowInteropHelper(hardwareInfoWindow).Owner = this.Handle;

            // Refresh runs only when the window's DataContext is the expected view model.
            HardwareInfoWindowViewModel viewModel = hardwareInfoWindow.DataContext as HardwareInfoWindowViewModel;
            if (viewModel != null)
            {
                viewModel.Refresh();
            }

            hardwareInfoWindow.ShowDialog();
        }

        private void LoadAppSettings()
        {
            string layoutState = null;
            try
            {
                // The values are read and then written back, with the layout state coming from
                // GetLayoutState.
                string applicationState = Properties.Settings.Default.ApplicationState;
                layoutState = Properties.Settings.Default.GetLayoutState();
                Properties.Settings.Default.ApplicationState = applicationState;
                Properties.Settings.Default.LayoutState = layoutState;
            }
            catch (ConfigurationException ex)
            {
                // The details are taken from the inner exception, not from the one that was
                // caught.
                string theExceptionDetails = UnHandledExceptionHandler.GetExceptionDetails((ConfigurationException)ex.InnerException);

                OnErrorMessage(new ErrorMessageEventArgs(StringResources.LookupString(40159), StringResources.LookupString(40720)));

                UserActionTracer.Trace(theExceptionDetails);

                // Exit asks the application to shut down through its message loop, and this method
                // then returns as normal.
                System.Windows.Forms.Application.Exit();
            }
        }

        private void RefreshTabControlState()
        {
            // Calls from other threads re-enter through Invoke on the UI thread; the return stops
            // the body from running a second time on the calling thread.
            if (this.InvokeRequired)
            {
                NotifyHandler handler = new NotifyHandler(RefreshTabControlState);
                this.Invoke(handler);
                return;
            }

            tabControl.Tabs.Refresh();

            BuildToolsMenu();
            ApplyTabIcons();

            // The widget is created on the first refresh and only updated with the current tabs
            // after that.
            if (GetCtrlTabWidget() == null)
            {
                SetCtrlTabWidget(new CtrlTabWidget(eventAggregator, tabControl.Tabs));
            }
            else
            {
                GetCtrlTabWidget().UpdateTabs(tabControl.Tabs);
            }

            SelectTab(null);

            // The trial chrome is shown according to whether at least one tab exists.
            mainChromeGroup.ApplyTrialVisibility(tabControl.TabCount > 0);
        }

        private void BuildToolsMenu()
        {
            // Clearing first stops repeated rebuilds from stacking up items. The existing menu
            // items are reused, and only the save item and the separators are created anew each
            // time.
            dataMenu.DropDownItems.Clear();

            ToolStripMenuItem saveSettingsMenuItem = new ToolStripMenuItem(Strings.SaveSettingsOnClose, null, new EventHandler(SaveSettingsOnClose));
            saveSettingsMenuItem.ToolTipText = Strings.SaveSettingsOnClose;
            // CheckOnClick makes the item toggle its own check mark on every click.
            saveSettingsMenuItem.CheckOnClick = true;

            dataMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                rightFrequencyMenuItem,
                peakFrequencyMenuItem,
                centerFrequencyMenuItem,
                leftFrequencyMenuItem,
                stepFrequencyMenuItem,
                new ToolStripSeparator(),
                darkThemeMenuItem,
                new ToolStripSeparator(),
                autoRefreshMenuItem,
                new ToolStripSeparator(),
                saveSettingsMenuItem
            });

            // Tab-specific menu state is applied after the items are back in the menu.
            ApplyTabMenuState();
        }
    }
}
