/*
 * Part of the main window: it restores saved window bounds, applies x-axis styles, switches color
 * schemes and relays menu, keyboard and window messages to the chart and event layers. Choices
 * made here are written through appSettings under keys looked up in StringResources, and a change
 * is then pushed outward through the redraw handler, the eventAggregator or the chartController.
 * For the axis style, ApplyXAxisStyle stores the setting, asks for a redraw, and only then updates
 * the five frequency menu items so that exactly one of them is checked. The click handlers are
 * thin wrappers that convert a resource value into a style or flip a menu check before delegating.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using Strings = RalnoVan.Helper.Strings;

namespace Chanalyzer
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Only a managed dispose releases the components container; the base call runs on both
            // paths.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        private void RestoreWindowBounds()
        {
            // Reads the saved location and size under keys from StringResources and clamps them to
            // the screen whose working area Screen.GetWorkingArea picks for that rectangle.
            System.Drawing.Point savedLocation =
                appSettings.ReadDefaultSetting<System.Drawing.Point>(StringResources.LookupString(35390));
            System.Drawing.Size savedSize =
                appSettings.ReadDefaultSetting<System.Drawing.Size>(StringResources.LookupString(35535));

            Rectangle potentialBounds = new Rectangle(savedLocation, savedSize);
            Rectangle screenBounds = Screen.GetWorkingArea(potentialBounds);

            // Any dimension larger than the working area is first shrunk to fit, so the centering
            // below never gets a negative margin. Example: area 0,0 1920x1040, saved (1800,100)
            // 800x600. The height fits, and Y 100 with bottom 700 stays put. Right edge 2600
            // passes 1920, so X becomes (1920-800)/2 = 560.
            if (!screenBounds.Contains(potentialBounds))
            {
                // Resize the window to fit the available screen space
                if (screenBounds.Width < potentialBounds.Width)
                {
                    potentialBounds.Width = screenBounds.Width;
                }
                if (screenBounds.Height < potentialBounds.Height)
                {
                    potentialBounds.Height = screenBounds.Height;
                }

                // If the window is off the screen, we'll center it
                if (potentialBounds.Y < screenBounds.Y ||
                    potentialBounds.Bottom > screenBounds.Bottom)
                {
                    potentialBounds.Y = screenBounds.Y +
                        (screenBounds.Height - potentialBounds.Height) / 2;
                }
                if (potentialBounds.X < screenBounds.X ||
                    potentialBounds.Right > screenBounds.Right)
                {
                    potentialBounds.X = screenBounds.X +
                        (screenBounds.Width - potentialBounds.Width) / 2;
                }
            }

            // Bounds are set once, after clamping, whether or not any adjustment was made.
            Bounds = potentialBounds;
        }

        private void ShowErrorMessage(ErrorMessageEventArgs e)
        {
            MessageBox.Show(e.ErrorMessage, e.Title, MessageBoxButtons.OK, e.Icon);
        }

        private void ApplyXAxisStyle(XAxisStyles style)
        {
            // The style is saved before the redraw is raised and the menus are updated.
            appSettings.WriteDefaultSetting<int>(StringResources.LookupString(35544), (int)style);
            frequencyAxisRedrawHandler.Invoke(this, new FrequencyAxisRedrawEventArgs { XAxisStyle = style });

            // The case is the style's offset from the value returned for index 0. Offsets 0 to 4
            // each check a single frequency menu item and clear the others. Any other offset
            // leaves every menu item as it was.
            switch ((int)style - EmbeddedResources.GetInt32Value(0))
            {
                case 0:
                    UpdateLeftFrequencyMenu(false);
                    UpdateStepFrequencyMenu(false);
                    UpdatePeakFrequencyMenu(false);
                    UpdateCenterFrequencyMenu(true);
                    UpdateRightFrequencyMenu(false);
                    break;
                case 1:
                    UpdateLeftFrequencyMenu(true);
                    UpdateCenterFrequencyMenu(false);
                    UpdatePeakFrequencyMenu(false);
                    UpdateStepFrequencyMenu(false);
                    UpdateRightFrequencyMenu(false);
                    break;
                case 2:
                    UpdateLeftFrequencyMenu(false);
                    UpdateStepFrequencyMenu(true);
                    UpdateCenterFrequencyMenu(false);
                    UpdateRightFrequencyMenu(false);
                    UpdatePeakFrequencyMenu(false);
                    break;
                case 3:
                    UpdateLeftFrequencyMenu(false);
                    UpdateCenterFrequencyMenu(false);
                    UpdateStepFrequencyMenu(false);
                    UpdateRightFrequencyMenu(true);
                    UpdatePeakFrequencyMenu(false);
                    break;
                case 4:
                    UpdateLeftFrequencyMenu(false);
                    UpdateStepFrequencyMenu(false);
                    UpdateCenterFrequencyMenu(false);
                    UpdatePeakFrequencyMenu(true);
                    UpdateRightFrequencyMenu(false);
                    break;
            }
        }

        private void UpdateCenterFrequencyMenu(bool isOn)
        {
            // A checked item is also disabled, so the active choice cannot be picked again until
            // another one replaces it.
            centerFrequencyMenuItem.Checked = isOn;
            centerFrequencyMenuItem.Enabled = !isOn;
        }

        private void UpdateLeftFrequencyMenu(bool isOn)
        {
            leftFrequencyMenuItem.Checked = isOn;
            leftFrequencyMenuItem.Enabled = !isOn;
        }

        private void UpdateStepFrequencyMenu(bool isOn)
        {
            stepFrequencyMenuItem.Checked = isOn;
            stepFrequencyMenuItem.Enabled = !isOn;
        }

        private void UpdateRightFrequencyMenu(bool isOn)
        {
            rightFrequencyMenuItem.Checked = isOn;
            rightFrequencyMenuItem.Enabled = !isOn;
        }

        private void UpdatePeakFrequencyMenu(bool isOn)
        {
            peakFrequencyMenuItem.Checked = isOn;
            peakFrequencyMenuItem.Enabled = !isOn;
        }

        private void SplitterMoved(object sender, SplitterEventArgs e)
        {
            // No ratio is written while the window handle does not yet exist.
            if (!IsHandleCreated)
            {
                return;
            }
            // The position is stored as a fraction of the container height rather than in pixels.
            // For example, SplitY 150 in a 600-pixel container saves 0.25.
            appSettings.WriteDefaultSetting<float>(StringResources.LookupString(35557),
                ((float)e.SplitY) / ((float)splitContainer.Height));
        }

        private void OnXAxisStyle0Click(object sender, EventArgs e)
        {
            // Each handler turns a resource integer into an XAxisStyles value and passes it to
            // ApplyXAxisStyle.
            ApplyXAxisStyle((XAxisStyles)EmbeddedResources.GetInt32Value(0));
        }

        private void OnXAxisStyle2Click(object sender, EventArgs e)
        {
            ApplyXAxisStyle((XAxisStyles)EmbeddedResources.GetInt32Value(2));
        }

        private void OnXAxisStyle16Click(object sender, EventArgs e)
        {
            ApplyXAxisStyle((XAxisStyles)EmbeddedResources.GetInt32Value(16));
        }

        private void OnXAxisStyle17Click(object sender, EventArgs e)
        {
            ApplyXAxisStyle((XAxisStyles)EmbeddedResources.GetInt32Value(17));
        }

        private void OnXAxisStyle10Click(object sender, EventArgs e)
        {
            ApplyXAxisStyle((XAxisStyles)EmbeddedResources.GetInt32Value(10));
        }

        private void OnColorSchemeClicked(object sender, EventArgs e)
        {
            // The Checked value is read before anything changes, and its negation is what gets
            // persisted.
            bool darkModeSetting = darkThemeMenuItem.Checked;
            appSettings.WriteDefaultSetting<bool>(StringResources.LookupString(35579), !darkModeSetting);

            // When the item is checked, the dark color and image schemes are chosen; otherwise the
            // classic ones are.
            styleProvider.CustomColorScheme = darkModeSetting ? ColorSchemePresenter.CreateDarkModeColorScheme(appSettings) : ColorSchemePresenter.CreateClassicColorScheme(appSettings);
            styleProvider.CustomImageScheme = darkModeSetting ? ColorSchemePresenter.CreateDarkImageScheme() : ColorSchemePresenter.CreateClassicImageScheme();

            // Key colors are recomputed from the provider after the custom scheme is assigned, so
            // theming, icons and subscribers to the published event all see the new colors.
            ColorCalculator.KeyColors = ColorCalculator.GetKeyColors(styleProvider.ColorScheme);

            ApplyTheme();
            LoadIcons();
            eventAggregator.GetEvent<ColorSchemeChangedEvent>().Publish(new ColorSchemeChangedEventArgs());
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returns true when the shortcut processor consumes the key; otherwise the base class
            // handles it.
            if (!ItsKeyboardShortcutProcessor.ProcessKeyboardShortcut(keyData))
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            return true;
        }

        protected override void WndProc(ref Message msg)
        {
            // Every message gets normal processing first and is then passed to HandleCopyData.
            base.WndProc(ref msg);
            HandleCopyData(msg);
        }

        private void UpdateToggleMenuState(object sender, EventArgs e)
        {
            bool isAvailable = GetOutlineController().IsAvailable;

            // The unavailable suffix is empty when the outline controller is available, so the
            // tooltip then carries only its base text.
            string unavailableMessage = (isAvailable) ? String.Empty :
                String.Format(StringResources.LookupString(35472), Strings.GetString(StringResources.LookupString(35481)));

            spectrumMenuItem.ToolTipText = String.Concat(StringResources.LookupString(35494),
                Strings.GetString(StringResources.LookupString(35503)), unavailableMessage);
            spectrumMenuItem.Enabled = isAvailable;
        }

        private void AdjustToolStripPadding(object sender, EventArgs e)
        {
            // Left padding centers the label vertically, using integer division. A 30-pixel strip
            // with a 20-pixel label gives 5.
            toolStrip.Padding = new Padding(
                (toolStrip.Height - toolStripLabel.Height) / 2, 0, 0, 0);
        }

        private void OnAutoRefreshClicked(object sender, EventArgs e)
        {
            // The check is toggled before preferences are reapplied, so the chart reads the new
            // state.
            autoRefreshMenuItem.Checked = !autoRefreshMenuItem.Checked;
            chartController.ApplyPreferences();
        }

        private void OnRefreshRequested(object sender, EventArgs e)
        {
            chartController.ApplyPreferences();
        }

        private void ApplyAcquisitionState(bool isAcquiring)
        {
            // A count below two, including zero devices, is passed on as a single-device setup.
            bool hasSingleDevice = GetSweepDeviceManager().DeviceCount < 2;
            chartController.SetAcquisitionState(isAcquiring, hasSingleDevice);
        }

        internal void OnElementHostLoaded(object sender, EventArgs e)
        {
            elementHost.BringToFront();
        }

        internal void ShowElementHost()
        {
            GetNetPromoterScoreView().Visibility = System.Windows.Visibility.Visible;
        }

        private void SelectDetailsTab()
        {
            // With nothing selected the method returns and no event is published.
            if (GetCtrlTabWidget().SelectedIndices.Count <= 0)
            {
                return;
            }
            // Only the first selected index is used, even when several are selected.
            int selectedIndex = GetCtrlTabWidget().SelectedIndices[0];
            try
            {
                Control detailsTab = tabControl.GetTab(selectedIndex);
                DetailsTabChangedEvent detailsTabChanged = eventAggregator.GetEvent<DetailsTabChangedEvent>();
                var displayedTab = new DetailsTabChangedEventArgs
                {
                    DisplayedTab = detailsTab.Name
                };
                detailsTabChanged.Publish(displayedTab);
            }
            catch (ArgumentOutOfRangeException exception)
            {
                string message = StringResources.LookupString(36161);
                object[] details = new object[1];
                details[0] = exception.Message;
                Logger.Log(message, details);
            }
        }
        #endregion
    }
}
