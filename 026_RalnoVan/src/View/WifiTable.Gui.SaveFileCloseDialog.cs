/*
 * Asks whether to save on exit and reports two results that the caller reads after the dialog
 * closes. ButtonClicked starts at -1; Save sets it to SAVED and Cancel sets it to CANCELLED. Don't
 * Save only closes, so it leaves -1. PromptSetting starts from the constructor argument. It then
 * follows the inverse of the checkbox, and Cancel forces it to true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Windows.Helpers;

namespace RalnoVan.View
{
    public sealed class SaveFileCloseDialog : Form
    {
        private Button buttonCancel;
        /// <summary>
        /// when this ButtonClicked value is 0, the user has selected cancel in the dialog.
        /// </summary>
        public const int CANCELLED = 0;
        private Label itsDescriptionLabel;
        private Button itsDontSaveButton;
        private Button itsSaveButton;
        /// <summary>
        /// when this ButtonClicked value is 1, the user has selected save in the dialog.
        /// </summary>
        public const int SAVED = 1;
        private CheckBox itsShowMeAgainCheckBox;
        /// <summary>
        /// The value -1 is distinct from CANCELLED and SAVED, so a caller can tell that neither
        /// Save nor Cancel was pressed.
        /// </summary>
        private int buttonClicked;
        private bool promptSetting;

        /// <summary>
        ///  which button was clicked.
        /// </summary>
        public int ButtonClicked
        {
            get { return this.buttonClicked; }
            private set { this.buttonClicked = value; }
        }

        /// <summary>
        /// value of the ShowMeAgain checkbox.
        /// </summary>
        public bool PromptSetting
        {
            get { return this.promptSetting; }
            private set { this.promptSetting = value; }
        }

        /// <summary>
        /// constructor.
        /// </summary>
        public SaveFileCloseDialog(bool promptSetting)
        {
            this.InitializeComponent();
            this.Text = LocalizedValueResolver.Localize("Exit");
            this.ButtonClicked = -1;
            // InitializeComponent leaves the checkbox unchecked. This value therefore holds until
            // the box is toggled or Cancel is pressed.
            this.PromptSetting = promptSetting;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
              new System.ComponentModel.ComponentResourceManager(typeof(SaveFileCloseDialog));
            this.itsSaveButton = new System.Windows.Forms.Button();
            this.itsDontSaveButton = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.itsShowMeAgainCheckBox = new System.Windows.Forms.CheckBox();
            this.itsDescriptionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // itsSaveButton
            // 
            this.itsSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom
                                                                              | System.Windows.Forms.AnchorStyles
                                                                                  .Right)));
            this.itsSaveButton.Location = new System.Drawing.Point(78, 79);
            this.itsSaveButton.Name = "itsSaveButton";
            this.itsSaveButton.Size = new System.Drawing.Size(90, 35);
            this.itsSaveButton.TabIndex = 0;
            this.itsSaveButton.Text = RalnoVan.Resources.Properties.Resources.SaveFileClose_SaveButton_Text;
            this.itsSaveButton.UseVisualStyleBackColor = true;
            this.itsSaveButton.Click += new System.EventHandler(this.itsSaveButton_Click);
            // 
            // itsDontSaveButton
            // 
            this.itsDontSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom
                                                                                   | System.Windows.Forms.AnchorStyles
                                                                                       .Right)));
            this.itsDontSaveButton.Location = new System.Drawing.Point(174, 79);
            this.itsDontSaveButton.Name = "itsDontSaveButton";
            this.itsDontSaveButton.Size = new System.Drawing.Size(90, 35);
            this.itsDontSaveButton.TabIndex = 1;
            this.itsDontSaveButton.Text = RalnoVan.Resources.Properties.Resources.SaveFileClose_DontSaveButton_Text;
            this.itsDontSaveButton.UseVisualStyleBackColor = true;
            this.itsDontSaveButton.Click += new System.EventHandler(this.itsDontSaveButton_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom
                                                                               | System.Windows.Forms.AnchorStyles
                                                                                   .Right)));
            this.buttonCancel.Location = new System.Drawing.Point(270, 79);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 35);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = RalnoVan.Resources.Properties.Resources.SaveFileClose_CancelButton_Text;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // itsShowMeAgainCheckBox
            // 
            this.itsShowMeAgainCheckBox.AutoSize = true;
            this.itsShowMeAgainCheckBox.Location = new System.Drawing.Point(12, 45);
            this.itsShowMeAgainCheckBox.Name = "itsShowMeAgainCheckBox";
            this.itsShowMeAgainCheckBox.Size = new System.Drawing.Size(348, 17);
            this.itsShowMeAgainCheckBox.TabIndex = 3;
            this.itsShowMeAgainCheckBox.Text = RalnoVan.Resources.Properties.Resources.SaveFileClose_ShowMeAgainCheckBox_Text;
            this.itsShowMeAgainCheckBox.UseVisualStyleBackColor = true;
            this.itsShowMeAgainCheckBox.CheckedChanged += new System.EventHandler(this.itsShowMeAgainCheckBox_CheckedChanged);
            // 
            // itsDescriptionLabel
            // 
            this.itsDescriptionLabel.AutoSize = true;
            this.itsDescriptionLabel.Location = new System.Drawing.Point(12, 9);
            this.itsDescriptionLabel.Name = "itsDescriptionLabel";
            this.itsDescriptionLabel.Size = new System.Drawing.Size(300, 13);
            this.itsDescriptionLabel.TabIndex = 4;
            this.itsDescriptionLabel.Text = RalnoVan.Resources.Properties.Resources.SaveFileClose_DescriptionLabel_Text;
            // 
            // SaveFileCloseDialog
            // 
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(367, 126);
            this.MaximumSize = new Size(999, this.Height);
            this.ControlBox = false;
            this.Controls.Add(this.itsDescriptionLabel);
            this.Controls.Add(this.itsShowMeAgainCheckBox);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.itsDontSaveButton);
            this.Controls.Add(this.itsSaveButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SaveFileCloseDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        //  If the save button is clicked, we set ButtonClicked to 1 (saved)
        //  and close the dialog.
        private void itsSaveButton_Click(Object sender, EventArgs e)
        {
            this.ButtonClicked = SAVED;
            this.Close();
        }

        /// <summary>
        /// If the cancel button is clicked, we set ButtonClicked to 0 (cancelled)
        /// and close the dialog.
        /// </summary>
        private void buttonCancel_Click(Object sender, EventArgs e)
        {
            this.ButtonClicked = CANCELLED;
            // A cancelled exit always reports PromptSetting as true, whatever the checkbox shows.
            this.PromptSetting = true;
            this.Close();
        }

        /// <summary>
        /// If the don't save button is clicked, we close the dialog
        /// and leave ButtonClicked unchanged.
        /// </summary>
        private void itsDontSaveButton_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        private void itsShowMeAgainCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking the box gives false, and unticking it again gives true.
            this.PromptSetting = !this.itsShowMeAgainCheckBox.Checked;
        }
    }
}
