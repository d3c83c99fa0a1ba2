using System;
using Gtk;

namespace RalnoVan.inSSIDer.Common.Preference
{
    /// <summary>
    /// The program's own preferences page: whether scanning starts with the program, and how many
    /// readings a spark line shows.
    /// </summary>
    public class CorePreferences : IPreferenceController
    {
        private readonly CheckButton _scanOnStartup = new CheckButton("Start scanning when the program starts");
        private readonly SpinButton _sparkPoints = new SpinButton(2, 300, 1);
        private readonly VBox _view = new VBox(false, 6) { BorderWidth = 6 };
        private bool _isActive;

        public CorePreferences()
        {
            var sparkBox = new HBox(false, 6);
            sparkBox.PackStart(new Label("Readings in a spark line"), false, false, 0);
            sparkBox.PackStart(_sparkPoints, false, false, 0);
            _view.PackStart(_scanOnStartup, false, false, 0);
            _view.PackStart(sparkBox, false, false, 0);
            GetReadyToShow();
        }

        public event EventHandler VisibilityToggleEvent;

        public string Text
        {
            get { return "General"; }
        }

        public Gdk.Pixbuf Icon
        {
            get { return Gdk.Pixbuf.LoadFromResource("RalnoVan.inSSIDer.View.Settings_Manager_Icon.png"); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                var handler = VisibilityToggleEvent;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public string LastErrorMessage
        {
            get { return string.Empty; }
        }

        public object PreferenceView
        {
            get { return _view; }
        }

        public bool Commit()
        {
            SettingsFactory.ScanOnStartup = _scanOnStartup.Active;
            SettingsFactory.MaxSparkPoints = _sparkPoints.ValueAsInt;
            SettingsFactory.SaveAllSettings();
            return true;
        }

        public void GetReadyToHide()
        {
        }

        /// <summary>
        /// Shows the values the settings hold now.
        /// </summary>
        public void GetReadyToShow()
        {
            _scanOnStartup.Active = SettingsFactory.ScanOnStartup;
            _sparkPoints.Value = SettingsFactory.MaxSparkPoints;
        }
    }
}
