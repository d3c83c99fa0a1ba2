/*
 * Builds a "Signal Threshold" submenu with three checkable preset items and a "Custom..." item
 * that opens the settings window. Every choice goes through SignalThresholdService.Sync, and
 * afterwards CheckThresholdInForce reads the service's threshold back to set the check marks.
 * AddSignalThresholdMenuItem must run before any other member, because it creates the items those
 * members read.
 */
using RalnoVan.Infrastructure.Windows.MenuManager;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows.Views;
using Lazy = System.Lazy<RalnoVan.Inssider.Windows.ViewModels.SettingsWindowViewModel>;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export]
    public class SignalThresholdMenu
    {
        [Import]
        internal Lazy ItsLazySettingsWindowViewModel;

        private readonly IMenuService _menuService;
        private readonly SignalThresholdService _signalThresholdService;

        /// <summary>
        /// Each item starts as an empty MGMenuItem, so none of the fields is null, and
        /// AddSignalThresholdMenuItem then replaces all four.
        /// </summary>
        private MGMenuItem _firstMenuItem = new MGMenuItem();
        private MGMenuItem _secondMenuItem = new MGMenuItem();
        private MGMenuItem _thirdMenuItem = new MGMenuItem();
        private MGMenuItem _fourthMenuItem = new MGMenuItem();

        [ImportingConstructor]
        public SignalThresholdMenu(IMenuService menuService, SignalThresholdService signalThresholdService)
        {
            _menuService = menuService;
            _signalThresholdService = signalThresholdService;
        }

        /// <summary>
        /// Hangs the signal threshold choices under the given menu: the three preset thresholds
        /// (SignalThresholdPreset), then a threshold of the user's own, chosen in the settings window
        /// (the menu service puts the heavier items first). The choice in force is checked.
        /// </summary>
        internal void AddSignalThresholdMenuItem(MGMenuItem parentMenuItem)
        {
            var signalThresholdMenuItem = new MGMenuItem("Signal _Threshold", 10);
            _menuService.AddMenuItem(signalThresholdMenuItem, parentMenuItem);
            _firstMenuItem = AddPresetMenuItem(signalThresholdMenuItem, SignalThresholdPreset.MinForVoice, 4);
            _secondMenuItem = AddPresetMenuItem(signalThresholdMenuItem, SignalThresholdPreset.MinForEmail, 2);
            _thirdMenuItem = AddPresetMenuItem(signalThresholdMenuItem, SignalThresholdPreset.BareMinimum, 2);
            _fourthMenuItem = new MGMenuItem("Custom...", 1) { ItsCheckableFlag = true, ItsCommand = new MGCommand(ShowSettingsWindow) };
            _menuService.AddMenuItem(_fourthMenuItem, signalThresholdMenuItem);
            CheckThresholdInForce();
        }

        private MGMenuItem AddPresetMenuItem(MGMenuItem parentMenuItem, SignalThresholdPreset preset, int weight)
        {
            // For a preset of value N, the label reads "N dBm". N is also stored as the command
            // parameter, which CheckThresholdInForce compares with the threshold in force.
            var presetMenuItem = new MGMenuItem(string.Format("{0} dBm", (int)preset), weight) { ItsCheckableFlag = true, ItsCommandParameter = (int)preset };
            // The lambda captures this call's own preset parameter, so each item sends its own
            // value.
            presetMenuItem.ItsCommand = new MGCommand(() => ChooseSignalThreshold((int)preset));
            _menuService.AddMenuItem(presetMenuItem, parentMenuItem);
            return presetMenuItem;
        }

        /// <summary>
        /// The settings window opens on the threshold in force; confirming it keeps the threshold set there.
        /// </summary>
        private void ShowSettingsWindow()
        {
            // A new window opens on each use, while the view model comes from the Lazy and is the
            // same instance each time.
            var settingsWindow = new SettingsWindow(ItsLazySettingsWindowViewModel.Value);
            // ShowDialog returns a nullable bool, so comparing with true rejects both false and
            // null.
            if (settingsWindow.ShowDialog() == true)
            {
                ChooseSignalThreshold((int)settingsWindow.SignalTextBox.Value);
            }
            // The check marks are reset even after a cancel, so they go on showing the threshold
            // in force.
            CheckThresholdInForce();
        }

        private void ChooseSignalThreshold(int signalThreshold)
        {
            _signalThresholdService.Sync(signalThreshold);
            CheckThresholdInForce();
        }

        /// <summary>
        /// Example: if the threshold in force equals the second preset, only that item is checked,
        /// preset becomes true and Custom is unchecked. If it equals no preset, all three are
        /// unchecked and Custom is checked. Presets with equal values would both be checked.
        /// </summary>
        private void CheckThresholdInForce()
        {
            int signalThreshold = _signalThresholdService.ItsSignalThreshold;
            bool preset = false;
            foreach (var presetMenuItem in new[] { _firstMenuItem, _secondMenuItem, _thirdMenuItem })
            {
                // The unboxing cast works because AddPresetMenuItem stored an int as the
                // parameter.
                presetMenuItem.ItsCheckedFlag = (int)presetMenuItem.ItsCommandParameter == signalThreshold;
                preset |= presetMenuItem.ItsCheckedFlag;
            }
            _fourthMenuItem.ItsCheckedFlag = !preset;
        }
    }
}
