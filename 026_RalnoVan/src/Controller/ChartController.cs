using System.Windows.Forms;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Keeps the main form's chart area in step with the sessions: the session name bars, the
    /// second (comparison) panel and session manager, the action button and the auto refresh.
    /// The main form hands it its controls once, then reports changes to it.
    /// </summary>
    public class ChartController
    {
        private Panel _leftPanel;
        private Panel _rightPanel;
        private SessionNameBar _primarySessionNameBar;
        private SessionNameBar _secondarySessionNameBar;
        private Label _primaryStatusLabel;
        private Label _secondaryStatusLabel;
        private ToolStrip _toolStrip;
        private ToolStripLabel _toolStripLabel;
        private Button _actionButton;
        private ToolStripMenuItem _autoRefreshMenuItem;
        private Control _primaryView;
        private Control _secondaryView;
        private Control _sessionManagerView;
        private bool _receiverSelected;

        /// <summary>The data model whose sessions the chart shows.</summary>
        public IDataModel ItsDataModel { get; private set; }

        public void SetLeftPanel(Panel panel) { _leftPanel = panel; }

        public void SetRightPanel(Panel panel) { _rightPanel = panel; }

        public void SetPrimarySessionNameBar(SessionNameBar bar) { _primarySessionNameBar = bar; }

        public void SetSecondarySessionNameBar(SessionNameBar bar) { _secondarySessionNameBar = bar; }

        public void SetPrimaryStatusLabel(Label label) { _primaryStatusLabel = label; }

        public void SetSecondaryStatusLabel(Label label) { _secondaryStatusLabel = label; }

        public void SetToolStrip(ToolStrip toolStrip) { _toolStrip = toolStrip; }

        public void SetToolStripLabel(ToolStripLabel label) { _toolStripLabel = label; }

        public void SetActionButton(Button button) { _actionButton = button; }

        public void SetAutoRefreshMenuItem(ToolStripMenuItem item) { _autoRefreshMenuItem = item; }

        public void SetPrimaryView(Control view) { _primaryView = view; }

        public void SetSecondaryView(Control view) { _secondaryView = view; }

        public void SetSessionManagerView(Control view) { _sessionManagerView = view; }

        /// <summary>Takes the data model and shows its active session's name.</summary>
        public void SetDataModel(IDataModel dataModel)
        {
            ItsDataModel = dataModel;
            if (dataModel != null && dataModel.ItsActiveSession != null)
            {
                HandleSessionChanged(dataModel.ItsActiveSession);
            }
        }

        /// <summary>The active session changed: the primary name bar shows its name.</summary>
        public void HandleSessionChanged(ISessionInfo session)
        {
            if (_primarySessionNameBar != null && session != null)
            {
                _primarySessionNameBar.ItsSessionName = session.ItsName;
            }
        }

        /// <summary>
        /// The sweep-device session the chart shows: the data model's active session (null while there is
        /// none). The model holds one active session whatever the number of devices, so isSingleDevice does
        /// not change which session it is.
        /// </summary>
        public SweepDeviceSessionInfo GetActiveSessionInfo(bool isSingleDevice)
        {
            return ItsDataModel?.ItsActiveSession as SweepDeviceSessionInfo;
        }

        /// <summary>
        /// The comparison panel, its name bar and the session manager are shown only while there is
        /// more than one session to compare.
        /// </summary>
        public void ApplyState(bool hasSessions)
        {
            SetVisible(_rightPanel, hasSessions);
            SetVisible(_secondarySessionNameBar, hasSessions);
            SetVisible(_sessionManagerView, hasSessions);
        }

        /// <summary>
        /// The action button works only while acquiring; the name bars name the device only when
        /// more than one device is connected.
        /// </summary>
        public void SetAcquisitionState(bool isAcquiring, bool hasSingleDevice)
        {
            if (_actionButton != null)
            {
                _actionButton.Enabled = isAcquiring;
            }

            if (_primarySessionNameBar != null)
            {
                _primarySessionNameBar.ShowDeviceName = !hasSingleDevice;
            }

            if (_secondarySessionNameBar != null)
            {
                _secondarySessionNameBar.ShowDeviceName = !hasSingleDevice;
            }
        }

        /// <summary>With auto refresh checked, the chart views are redrawn.</summary>
        public void ApplyPreferences()
        {
            if (_autoRefreshMenuItem == null || !_autoRefreshMenuItem.Checked)
            {
                return;
            }

            _primaryView?.Invalidate();
            _secondaryView?.Invalidate();
        }

        /// <summary>
        /// Whether the chart shows the air-monitor receiver rather than a device's config (the device
        /// menu then checks the receiver entry). Nothing in the program selects the receiver yet, so it
        /// stays false until <see cref="SelectReceiver"/> is called.
        /// </summary>
        public bool IsReceiverSelected()
        {
            return _receiverSelected;
        }

        /// <summary>Selects (or deselects) the air-monitor receiver as what the chart shows.</summary>
        public void SelectReceiver(bool selected)
        {
            _receiverSelected = selected;
        }

        private static void SetVisible(Control control, bool visible)
        {
            if (control != null)
            {
                control.Visible = visible;
            }
        }
    }
}
