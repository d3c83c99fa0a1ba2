using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Interface;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Provisioning.Models;
using RalnoVan.View;

/// <summary>
/// Holds the main window's panels, menus and trial bar and
/// arranges them.
/// </summary>
internal sealed class MainFormLayout
{
    /// <summary>
    /// The playback view
    /// </summary>
    private Panel playbackView;

    /// <summary>
    /// The menu view
    /// </summary>
    private IHideable menuView;

    /// <summary>
    /// The menu strip main menu
    /// </summary>
    private MenuStrip mainMenuStrip;

    /// <summary>
    /// The status strip
    /// </summary>
    private StatusStrip statusStrip;

    /// <summary>
    /// The trial menu bar
    /// </summary>
    private TrialMenuBar trialMenuBar;

    /// <summary>
    /// The trial buttons list
    /// </summary>
    private IHideable trialButtonsList;

    /// <summary>
    /// The upload button
    /// </summary>
    private Button upload;

    /// <summary>Gets the playback view.
    /// </summary>
    /// <returns>Returns the playback view.</returns>
    public Panel GetMainPanel() {
        return this.playbackView;
    }

    /// <summary>Sets the playback view to the <c>value</c> passed in.
    /// </summary>
    public void SetMainPanel(Panel value) {
        this.playbackView = value;
    }

    /// <summary>
    /// Sets the menu view.
    /// </summary>
    public void SetPanelHideable(
        IHideable value) {
        this.menuView = value;
    }

    /// <summary>Gets the main menu strip.
    /// </summary>
    /// <returns>Returns the main menu strip.</returns>
    public MenuStrip GetMenuStrip() {
        return this.mainMenuStrip;
    }

    /// <summary>Sets the main menu strip to the <c>value</c> passed in.
    /// </summary>
    public void SetMenuStrip(
        MenuStrip value) {
        this.mainMenuStrip = value;
    }

    /// <summary>
    /// Sets the status strip.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetStatusStrip(
        StatusStrip value) {
        this.statusStrip = value;
    }

    /// <summary>Gets the trial menu bar.
    /// </summary>
    /// <returns>Returns the trial menu bar.</returns>
    public TrialMenuBar GetTrialMenuBar() {
        return this.trialMenuBar;
    }

    /// <summary>Sets the trial menu bar to the <c>value</c> passed in.
    /// </summary>
    public void SetTrialMenuBar(
        TrialMenuBar value) {
        this.trialMenuBar = value;
    }

    /// <summary>Gets the trial buttons list.
    /// </summary>
    /// <returns>Returns the trial buttons list.</returns>
    public IHideable GetTrialHideable() {
        return this.trialButtonsList;
    }

    /// <summary>
    /// Sets the trial buttons list.
    /// </summary>
    public void SetTrialHideable(
        IHideable value) {
        this.trialButtonsList = value;
    }

    /// <summary>Gets the upload.
    /// </summary>
    /// <returns>Returns the upload control.</returns>
    public Button GetFloatingButton() {
        return this.upload;
    }

    /// <summary>Sets the upload to the <c>value</c> passed in.
    /// </summary>
    public void SetFloatingButton(Button value) {
        this.upload = value;
    }

    /// <summary>
    /// Sets the view visibility to the value passed in.
    /// </summary>
    public void ApplyPanelVisibility(bool value) {
        // Nothing happens until a playback panel has been set.
        Panel playbackView = this.GetMainPanel();
        if (playbackView is null) {
            return;
        }

        // True shows the panel docked to Fill, and false hides it docked to the bottom.
        this.GetMainPanel().Visible = value;
        var dockValue = value ? DockStyle.Fill : DockStyle.Bottom;
        this.GetMainPanel().Dock = dockValue;
    }

    /// <summary>
    /// Sets the trial buttons list visibility to the value passed in.
    /// </summary>
    public void ApplyTrialVisibility(bool value) {
        // The trial hideable must be set before this is called.
        this.GetTrialHideable().Visible = value;
    }

    /// <summary>
    /// Handles the license available event.
    /// </summary>
    /// <param name="license">The license model.</param>
    /// <param name="user">The user model.</param>
    public void ApplyLicenseState(
        License license,
        User user = null) {
        // The license is applied before the user, so any user state is applied last.
        this.GetTrialMenuBar().UpdateMenuBarFromLicense(license);
        this.GetTrialMenuBar().UpdateMenuBarFromUser(user);
        // The trial bar may change visibility or width on update, so the button is placed only
        // after both updates.
        this.PositionFloatingButton();
    }

    /// <summary>
    /// Places the upload button at the right end of the main menu,
    /// left of the trial menu bar when that is shown.
    /// </summary>
    private void PositionFloatingButton() {
        // Gap in pixels between the button and the right edge, or the trial bar when that is
        // shown.
        int margin = 17;
        // With a 900-pixel menu, a 200-pixel trial bar and an 80-pixel button, x is 900 - 200 - 80
        // - 17 = 603; without the bar it is 803. The y of 1 keeps the button just below the top of
        // the menu.
        this.GetFloatingButton().Location = this.GetTrialMenuBar().Visible ?
            new Point(
                this.GetMenuStrip().Width - this.GetTrialMenuBar().Width -
                this.GetFloatingButton().Width - margin,
                1) :
            new Point(
                this.GetMenuStrip().Width - this.GetFloatingButton().Width - margin,
                1);
    }
}
