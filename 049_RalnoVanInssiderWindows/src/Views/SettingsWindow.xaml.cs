/*
 * Settings dialog exported through MEF. It opens on the threshold currently in force, can reset
 * the text box to a stored default, and returns a true DialogResult when finished so the caller
 * applies the value.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Shell;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    [Export]
    public partial class SettingsWindow : Window, IDisposable
    {
        private SettingsWindowViewModel _model;
        private int _defaultSignalThreshold;

        [ImportingConstructor]
        public SettingsWindow(SettingsWindowViewModel model)
        {
            InitializeComponent();
            WindowChrome.SetWindowChrome(this, new WindowChrome
            {
                UseAeroCaptionButtons = false,
                CaptionHeight = 32,
                CaptionButtonWidth = 32,
                ShowSystemMenu = false
            });

            // Places the window's top edge at the top of the work area, below any taskbar docked
            // at the top of the screen.
            Top = SystemParameters.WorkArea.Y;

            _model = model;
            
            // copy current value to show on open
            SignalTextBox.Value = _model.ItsSignalThreshold;

            // reset to default
            ResetButton.Click += (o, ev) =>
            {
                SignalTextBox.Value = _defaultSignalThreshold;
            };

            // wire closing
            EditCompleteButton.Click += (o, ev) =>
            {
                // A true DialogResult makes ShowDialog return true, which is the signal callers
                // such as SignalThresholdMenu use to apply the entered value.
                DialogResult = true;
                Close();
            };
        }

        public new void Dispose()
        {
            // Only suppresses finalization and releases nothing.
            GC.SuppressFinalize(this);
        }
    }
}
