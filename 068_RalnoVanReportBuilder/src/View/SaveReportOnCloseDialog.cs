using System.Windows.Forms;
using ResourceTexts = RalnoVan.Resources.Properties.Resources;

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    ///     Asks, when a report with unsaved changes is closed, whether to save it first. After
    ///     ShowDialog, SaveRequested tells that Save was chosen and Cancelled that the close is called off.
    /// </summary>
    public class SaveReportOnCloseDialog : Form
    {
        public bool SaveRequested { get { return DialogResult == DialogResult.Yes; } }

        /// <summary>
        ///     Closing the dialog without a choice counts as a cancel.
        /// </summary>
        public bool Cancelled { get { return DialogResult != DialogResult.Yes && DialogResult != DialogResult.No; } }

        public SaveReportOnCloseDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = ResourceTexts.SaveFileClose_CancelButton_Text, DialogResult = DialogResult.Cancel, AutoSize = true };
            Button dontSave = new Button { Text = ResourceTexts.SaveFileClose_DontSaveButton_Text, DialogResult = DialogResult.No, AutoSize = true };
            Button save = new Button { Text = ResourceTexts.SaveFileClose_SaveButton_Text, DialogResult = DialogResult.Yes, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, dontSave, save });

            Label text = new Label { Text = ResourceTexts.SaveReportOnCloseDialog_text1, AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(10) };

            Controls.Add(text);
            Controls.Add(buttons);
            AcceptButton = save;
            CancelButton = cancel;
        }
    }
}
