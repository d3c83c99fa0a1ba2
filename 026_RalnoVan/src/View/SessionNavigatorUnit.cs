/*
 * Lets the user pick one session from a drop-down bound to a dictionary of sessions keyed by int,
 * and step through the sessions with back and next buttons. Bind loads the dictionary. Each
 * selection change goes through SessionsCombo_SelectedValueChanged, which sets the buttons'
 * enabled state and, when the chosen key differs from CurrentSettingsIndex, stores the key and
 * raises SelectionChangedEvent. The two mode methods switch between a recording layout with the
 * arrows and a device layout in which the drop-down takes their space.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Model.WiSpy;
using RalnoVan.Diagnostics;
using SessionInfo = RalnoVan.SweepDeviceBase.Models.SweepDeviceSessionInfo;

namespace RalnoVan.View
{
    public partial class SessionNavigatorUnit : UserControl
    {
        /// <summary>
        /// Holds the selected dictionary key, not the combo position; it starts at 0, so first
        /// picking a session keyed 0 raises no event.
        /// </summary>
        public int CurrentSettingsIndex;

        public RalnoVan.Diagnostics.RegisteredEventHandler<EventArgs> SelectionChangedEvent = new RalnoVan.Diagnostics.RegisteredEventHandler<EventArgs>();
        
        public SessionNavigatorUnit()
        {
            InitializeComponent();
        }

        public int Count
        {
            get
            {
                return SessionsCombo.Items.Count;
            }
        }

        /// <summary>
        /// The color goes to the header label as well as to the control itself.
        /// </summary>
        public override Color ForeColor
        {
            get { return this.overallLabel.ForeColor; }
            set
            {
                this.overallLabel.ForeColor = value;
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// The handler is detached while the data source changes, so rebinding fires no selection
        /// event. It is attached again only when there is data, so after a null or empty bind,
        /// selections raise nothing until a later non-empty Bind.
        /// </summary>
        public void Bind(Dictionary<int, SessionInfo> sessionInfos)
        {
            SessionsCombo.SelectedValueChanged -= new EventHandler(SessionsCombo_SelectedValueChanged);
            if (sessionInfos != null && sessionInfos.Count != 0)
            {
                // A BindingSource over a dictionary lists KeyValuePair items, which the handlers
                // below cast back.
                SessionsCombo.DataSource = new BindingSource(sessionInfos, null);
                SessionsCombo.DisplayMember = "Value";
                SessionsCombo.ValueMember = "Key";
                this.Enabled = true;
            }
            else
            {
                SessionsCombo.DataSource = null;
                this.Enabled = false;
                return;
            }
            SessionsCombo.SelectedValueChanged += new EventHandler(SessionsCombo_SelectedValueChanged);
        }

        public void EnterDeviceMode()
        {
            this.overallLabel.Text = "Choose a WiSpy to view data for";
            this.BackButton.Visible = false;
            this.NextButton.Visible = false;
            this.SessionsCombo.Location = new Point(10, 22);
            this.SessionsCombo.Size = new Size(211, 21);
        }

        public void EnterRecordingMode()
        {
            this.overallLabel.Text = "Choose a session to navigate";
            this.BackButton.Visible = true;
            this.NextButton.Visible = true;
            this.SessionsCombo.Location = new Point(60, 22);
            this.SessionsCombo.Size = new Size(161, 21);
        }

        public void SelectByKey(int key)
        {
            // A key not in the list changes nothing. A match calls the handler directly, so it
            // runs even while the subscription is off; if the selection event already ran, the key
            // is already stored and the event is not raised twice.
            foreach (KeyValuePair<int, SessionInfo> ep in SessionsCombo.Items)
            {
                if (ep.Key == key)
                {
                    SessionsCombo.SelectedItem = ep;
                    SessionsCombo_SelectedValueChanged(this, new System.EventArgs());
                }
            }
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            // With nothing selected, SelectedIndex is -1, so Next picks the first item; on the
            // last item the index would run past the end, so nothing changes.
            int selectedIndex = SessionsCombo.SelectedIndex + 1;
            if (SessionsCombo.Items.Count > selectedIndex)
            {
                SessionsCombo.SelectedIndex = selectedIndex;
            }
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            // On the first item the index would become -1, so Back does nothing.
            int selectedIndex = SessionsCombo.SelectedIndex - 1;
            if (selectedIndex >= 0)
            {
                SessionsCombo.SelectedIndex = selectedIndex;
            }
        }

        private void SessionsCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            KeyValuePair<int, SessionInfo> selectedPair = (KeyValuePair<int,SessionInfo>)SessionsCombo.SelectedItem;
            int newSettingsIdx = selectedPair.Key;
            SetNextAndBackEnabled(newSettingsIdx);
            
            if(newSettingsIdx != CurrentSettingsIndex)
            {
                CurrentSettingsIndex = newSettingsIdx;
                SelectionChangedEvent.Raise(this, EventArgs.Empty);
            }
        }

        private void SetNextAndBackEnabled(int index)
        {
            // Back is disabled when the selected key equals the first item's key, and Next when it
            // equals the last item's: with keys 3, 5 and 9, choosing 5 enables both and choosing 9
            // disables Next. Reading Items[0] needs at least one item.
            KeyValuePair<int, SessionInfo> sessionInfoPair = (KeyValuePair<int, SessionInfo>)SessionsCombo.Items[0];
            this.BackButton.Enabled = index != sessionInfoPair.Key;
            sessionInfoPair = (KeyValuePair<int, SessionInfo>)SessionsCombo.Items[SessionsCombo.Items.Count - 1];
            this.NextButton.Enabled = index != sessionInfoPair.Key;
        }
    }
}
