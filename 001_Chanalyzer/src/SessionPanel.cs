/*
 * Keeps a session panel's name bars, header panel, note label and tool strip in step with the
 * active data model. ApplyState, UpdateSetupState and ApplyPreferences set flags and call
 * RefreshDisplay, which updates the primary name bar, then the header, then the secondary name
 * bar; the first two also reload session data through LoadSessionInfo beforehand.
 * HandleSessionChanged reloads too, then sends the changed session's index to TrySetIndex,
 * ApplyIndex or SetIndexValue, which write two index values into the model. LoadSessionInfo fills
 * the fields that the display methods later read, so it has to run before a refresh.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Interface;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;

internal sealed partial class SessionPanel
{
    private SweepDeviceSessionInfo InitialSetSessionInfo;
    protected bool hasValidIndex;
    private bool _initialSetIsSessionAnalysisSettings;
    private string _initialSetSessionNote;
    protected bool isVisible;
    private SweepDeviceSessionInfo _mySweepSessionInfo;
    private bool _mySweepSessionIsDrawWithToolStripShown;
    private bool _mySweepSessionIsToolStripButtonChecked;
    private int _mySweepSessionResetDrawings;
    protected CodeRange range;
    private bool _mySweepSessionIsBeingSetup;
    internal Panel AnalysisHeader { get; set; }
    internal Panel AnalysisSessionNameBarPanel { get; set; }
    internal SessionNameBar AnalysisSessionNameBar { get; set; }
    internal SessionNameBar SpectrumSessionNameBar { get; set; }
    internal Label LoadedSessionNameBarText { get; set; }
    internal Label LoadedSessionMessageBarText { get; set; }
    internal ToolStrip SpectrumToolStrip { get; set; }
    internal ToolStripLabel LoadedSessionNoteLabel { get; set; }
    internal Button ToggleSessionNoteSizeButton { get; set; }
    internal ToolStripMenuItem WifiOptionsToolStripMenuButton { get; set; }
    internal IDataModel ActiveDataModel { get; set; }
    internal IHideable LocalActivePollingControl { get; set; }
    internal IHideable LocalSageControlPanels { get; set; }
    internal ISessionManagerView SessionManagerView { get; set; }
    internal bool AnalysisIsBeingSetup()
    {
        return _mySweepSessionIsBeingSetup;
    }
    internal void AnalysisIsBeingSetup(bool isBeingSetup)
    {
        _mySweepSessionIsBeingSetup = isBeingSetup;
    }

    internal void ApplyState(bool enabled)
    {
        LoadSessionInfo();
        // LoadSessionInfo may have zeroed this counter, but it is set to 2 or 1 here afterwards,
        // so after ApplyState it is never 0.
        _mySweepSessionResetDrawings = enabled ? 2 : 1;
        RefreshDisplay(true, true);
        // The flag is cleared only after the refresh, so the refresh just done still uses its
        // earlier value; the secondary bar is hidden on the next refresh.
        _mySweepSessionIsDrawWithToolStripShown = false;
    }

    internal void UpdateSetupState(bool isBeingSetup, bool compare)
    {
        LoadSessionInfo();
        AnalysisIsBeingSetup(isBeingSetup);
        // The secondary bar is drawn when not comparing, or while setting up, and then only if the
        // cuh check on the model is false.
        _mySweepSessionIsDrawWithToolStripShown = (!compare || isBeingSetup) && !SharedHolder295.cuh(ActiveDataModel);
        RefreshDisplay(true, true);
    }

    internal void ApplyPreferences()
    {
        bool storedValue = InstanceHolder003.dsb(Holder100.bsc());
        bool isChecked = SharedHolder390.dbp(WifiOptionsToolStripMenuButton);
        // The stored value is written back only when it differs from the menu item's checked
        // state, which avoids a write that changes nothing.
        if (isChecked != storedValue)
            InstanceHolder119.eaz(Holder100.bsc(), isChecked);

        _mySweepSessionIsToolStripButtonChecked = true;
        RefreshDisplay(false, true);
    }

    private void RefreshDisplay(bool visible, bool updateVisibility = true)
    {
        if (updateVisibility)
            isVisible = visible;

        // During setup these values are forced again after LoadSessionInfo may have cleared them,
        // so UpdateNoteDisplay shows the tool strip with the note from dif.
        if (AnalysisIsBeingSetup())
        {
            _initialSetIsSessionAnalysisSettings = true;
            _initialSetSessionNote = SharedHolder476.dif();
        }

        UpdatePrimaryNameBar();
        UpdateHeader();
        UpdateSecondaryNameBar();
    }

    private void UpdatePrimaryNameBar()
    {
        // InitialSetSessionInfo comes from an as-cast in LoadSessionInfo and may not be a usable
        // session; when dix matches it to NULL, the primary bar is left as it was.
        if (SharedHolder485.dix(InitialSetSessionInfo, SweepDeviceSessionInfo.NULL))
            return;

        SharedHolder488.djd(AnalysisSessionNameBar, SharedHolder487.djb(InitialSetSessionInfo));
        LoadedSessionNameBarText.Text = InstanceHolder120.ebb(InitialSetSessionInfo);
    }

    private void UpdateSecondaryNameBar()
    {
        if (_mySweepSessionIsDrawWithToolStripShown)
        {
            SharedHolder488.djd(SpectrumSessionNameBar, SharedHolder487.djb(_mySweepSessionInfo));
            // The secondary bar is set either way, but the message text is replaced only for a
            // session that does not match NULL.
            if (!SharedHolder485.dix(_mySweepSessionInfo, SweepDeviceSessionInfo.NULL))
                LoadedSessionMessageBarText.Text = InstanceHolder120.ebb(_mySweepSessionInfo);
        }

        ToggleSessionNoteSizeButton.Visible = !_mySweepSessionIsDrawWithToolStripShown;

        Padding margin = InstanceHolder121.ebd(SessionManagerView);
        // Only the top margin changes, taken from dmf of the message label; the left, right and
        // bottom margins are kept.
        InstanceHolder125.ebl(SessionManagerView, new Padding(margin.Left, SharedHolder528.dmf(LoadedSessionMessageBarText), margin.Right, margin.Bottom));

        SharedHolder252.cqy(ToggleSessionNoteSizeButton, !_mySweepSessionIsDrawWithToolStripShown);
    }

    private void UpdateHeader()
    {
        bool showDetails = IsDetailsShown();
        // The panel stays visible if either the secondary bar or the details view needs it.
        AnalysisSessionNameBarPanel.Visible = _mySweepSessionIsDrawWithToolStripShown | showDetails;
        UpdateNoteDisplay(showDetails);
    }

    private void UpdateNoteDisplay(bool showDetails)
    {
        if (showDetails)
        {
            SpectrumToolStrip.Visible = false;
            LoadedSessionNameBarText.Visible = true;
            LoadedSessionMessageBarText.Visible = true;
            // UpdateSecondaryNameBar runs after this, so when the secondary bar is drawn it can
            // replace this message text.
            LoadedSessionMessageBarText.Text = InstanceHolder127.ebp();
            return;
        }

        LoadedSessionNoteLabel.Text = _initialSetSessionNote;
        // Outside details view the tool strip and the two labels are mutually exclusive, chosen by
        // the analysis-settings flag.
        SpectrumToolStrip.Visible = _initialSetIsSessionAnalysisSettings;
        LoadedSessionMessageBarText.Visible = !_initialSetIsSessionAnalysisSettings;
        LoadedSessionNameBarText.Visible = !_initialSetIsSessionAnalysisSettings;
    }

    internal void HandleSessionChanged(ISessionInfo sessionInfo)
    {
        // A true result means the model is not a SweepDeviceDataModel, so nothing is written.
        if (LoadSessionInfo())
            return;

        int index = SharedHolder133.chu(sessionInfo);
        if (TrySetIndex(index))
            return;

        if (ApplyIndex(index))
            return;

        SetIndexValue(index);
    }

    /// <summary>
    /// Used only when the range is invalid: ebr gets -1, chw gets the new index, and the true
    /// result stops HandleSessionChanged.
    /// </summary>
    protected bool TrySetIndex(int index)
    {
        if (hasValidIndex)
            return false;

        InstanceHolder128.ebr(ActiveDataModel, -1);
        SharedHolder134.chw(ActiveDataModel, index);
        return true;
    }

    /// <summary>
    /// The new index goes to chw and the previous current index to ebr; for example, current 3 and
    /// new 5 give chw 5 and ebr 3.
    /// </summary>
    protected void SetIndexValue(int index)
    {
        int currentIndex = SharedHolder133.chu(SharedHolder136.cia(ActiveDataModel));
        SharedHolder134.chw(ActiveDataModel, index);
        InstanceHolder128.ebr(ActiveDataModel, currentIndex);
    }

    protected bool ApplyIndex(int index)
    {
        // Only an index equal to range.Start or range.End is handled here.
        if (index != range.Start && index != range.End)
            return false;

        int currentIndex = SharedHolder486.diz(InitialSetSessionInfo);
        // The two ends are assigned opposite ways depending on the current session; with range 0–2
        // and current 0, ebr gets 0 and chw gets 2, otherwise chw gets 0 and ebr gets 2.
        if (currentIndex == range.Start)
        {
            InstanceHolder128.ebr(ActiveDataModel, range.Start);
            SharedHolder134.chw(ActiveDataModel, range.End);
        }
        else
        {
            SharedHolder134.chw(ActiveDataModel, range.Start);
            InstanceHolder128.ebr(ActiveDataModel, range.End);
        }

        return true;
    }

    protected bool LoadSessionInfo()
    {
        InitialSetSessionInfo = SharedHolder136.cia(ActiveDataModel) as SweepDeviceSessionInfo;

        if (SharedHolder295.cuh(ActiveDataModel))
        {
            _initialSetSessionNote = string.Empty;
            _initialSetIsSessionAnalysisSettings = false;
            _mySweepSessionInfo = SharedHolder489.djf(ActiveDataModel) as SweepDeviceSessionInfo;
        }
        else
        {
            // The draw-reset counter is zeroed only when the cuh check is false.
            _mySweepSessionResetDrawings = 0;
        }

        var sweepModel = ActiveDataModel as SweepDeviceDataModel;
        if (sweepModel == null)
            return true;

        range = BuildRange(sweepModel);
        // Both ends must have been found for the range to count as valid.
        hasValidIndex = range.Start > -1 && range.End > -1;
        return false;
    }

    protected CodeRange BuildRange(SweepDeviceDataModel sweepModel)
    {
        // Only sessions that pass the cpu filter take part, and they keep the model's order.
        List<ISessionInfo> sessions = InstanceHolder104.dzv(sweepModel)
            .Where(session => SharedHolder237.cpu(session))
            .ToList();

        int endIndex = -1;
        int startIndex = -1;
        // Start is the first session's index and End is the first later index that differs from
        // it; indices 4,4,7,9 give Start 4 and End 7. A single distinct index leaves End at -1,
        // and an empty list leaves both at -1.
        for (int i = 0; i < sessions.Count; i++)
        {
            int sessionIndex = SharedHolder133.chu(sessions[i]);
            if (startIndex == -1)
            {
                startIndex = sessionIndex;
            }
            else if (sessionIndex != startIndex)
            {
                endIndex = sessionIndex;
                break;
            }
        }

        var result = default(CodeRange);
        result.End = endIndex;
        result.Start = startIndex;
        return result;
    }
}
