using System;
using System.Windows.Forms;

namespace RalnoVan.HardwareConfig
{
    /// <summary>
    /// Asks for the name a hardware configuration is saved under, starting from the given name. OK is
    /// offered only while the name is not blank.
    /// </summary>
    public class HardwareConfigurationNameForm : Form
    {
        private readonly TextBox nameTextBox = new TextBox();
        private readonly Button okButton = new Button();
        private readonly Button cancelButton = new Button();

        /// <summary>The name typed, without surrounding spaces.</summary>
        public string ConfigName
        {
            get { return nameTextBox.Text.Trim(); }
        }

        public HardwareConfigurationNameForm(string name)
        {
            InitializeComponent();
            nameTextBox.Text = name ?? string.Empty;
            UpdateOkButton(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            nameTextBox.SetBounds(12, 12, 260, 20);
            nameTextBox.TextChanged += UpdateOkButton;
            okButton.SetBounds(116, 44, 75, 23);
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            cancelButton.SetBounds(197, 44, 75, 23);
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(284, 79);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Controls.AddRange(new Control[] { nameTextBox, okButton, cancelButton });
        }

        private void UpdateOkButton(object sender, EventArgs e)
        {
            okButton.Enabled = ConfigName.Length > 0;
        }
    }
}
