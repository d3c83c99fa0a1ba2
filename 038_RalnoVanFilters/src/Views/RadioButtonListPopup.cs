using System;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// Popup content listing one radio button per filter option (ChannelBandFilterControl,
    /// ChannelFilterControl). Checking a button raises RadioButtonCheckedChangedEventHandler with it.
    /// </summary>
    public class RadioButtonListPopup : UserControl
    {
        private readonly FlowLayoutPanel _panel;

        public readonly RegisteredEventHandler<SingleEventArgs<RadioButton>> RadioButtonCheckedChangedEventHandler =
            new RegisteredEventHandler<SingleEventArgs<RadioButton>>();

        public RadioButtonListPopup()
        {
            this._panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            this.Controls.Add(this._panel);
        }

        /// <summary>
        /// Replaces the radio buttons by one per entry of the options' list, none checked, and
        /// sizes the popup to hold them.
        /// </summary>
        public void SetPopupRadioButtons(FilterOptions options)
        {
            foreach (RadioButton old in this._panel.Controls)
            {
                old.CheckedChanged -= this.OnRadioButtonCheckedChanged;
            }
            this._panel.Controls.Clear();
            int height = 0;
            foreach (string option in options.ItsOptionList)
            {
                RadioButton button = new RadioButton { Text = option, AutoSize = true };
                button.CheckedChanged += this.OnRadioButtonCheckedChanged;
                this._panel.Controls.Add(button);
                height += button.Height + button.Margin.Vertical;
            }
            if (!options.ItsControlSize.IsEmpty)
            {
                this.Size = options.ItsControlSize;
            }
            else
            {
                this.Size = new Size(this.Width, height + this._panel.Padding.Vertical);
            }
        }

        /// <summary>
        /// Marks the checked radio button (bold) and the others (regular).
        /// </summary>
        public void SetSelectedRadioButtonItem()
        {
            foreach (RadioButton button in this._panel.Controls)
            {
                button.Font = new Font(button.Font, button.Checked ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        /// <summary>
        /// Unchecks every radio button.
        /// </summary>
        public void ClearAll()
        {
            foreach (RadioButton button in this._panel.Controls)
            {
                button.Checked = false;
            }
            this.SetSelectedRadioButtonItem();
        }

        private void OnRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            if (!button.Checked)
            {
                return;
            }
            this.SetSelectedRadioButtonItem();
            this.RadioButtonCheckedChangedEventHandler.Raise(this, new SingleEventArgs<RadioButton>(button));
        }
    }
}
