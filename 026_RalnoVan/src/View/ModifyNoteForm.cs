/*
 * A dialog that creates a new note or edits an existing one: its name, its text and an optional
 * image. For a new note the caller runs Clear and then sets ItsTimestamp; for an existing note it
 * runs SetNote. The caller then shows the form and reads ItsNote after it closes. The image comes
 * from a dropped file or from the add-image link, and either way a Bitmap is loaded and the prompt
 * labels give way to the file name. Pressing OK either builds a new Note colored from the scheme's
 * ItsApColors list or writes the fields back into the existing note, and then closes the form.
 */
namespace RalnoVan.View
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using RalnoVan.Chrome;
    using RalnoVan.Infrastructure.Windows.Helpers;
    using RalnoVan.Infrastructure.Windows.UI;
    using RalnoVan.Localization;
    using RalnoVan.Model;

    /// <summary>Modify/create note manager.</summary>
    public class ModifyNoteForm : Form
    {
        #region Fields

        /// <summary>The note image.</summary>
        private Image noteImage;

        /// <summary>The sp.</summary>
        private readonly StyleProvider sp;

        /// <summary>The color inc.</summary>
        private static int colorInc;

        /// <summary>The its note.</summary>
        private Note itsNote;

        /// <summary>The its timestamp.</summary>
        private DateTime itsTimestamp;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="ModifyNoteForm"/> class.</summary>
        /// <param name="sp">The style provider.</param>
        public ModifyNoteForm(StyleProvider sp)
        {
            // The style provider has to be stored before LocalizeInterface runs, because
            // LocalizeInterface ends by applying the provider's color scheme.
            this.sp = sp;
            this.InitializeComponent();
            this.LocalizeInterface();
        }

        #endregion

        #region Public Properties

        /// <summary>Gets or sets ItsNote.</summary>
        public Note ItsNote
        {
            get
            {
                return this.itsNote;
            }

            set
            {
                this.itsNote = value;
            }
        }

        /// <summary>Gets or sets ItsTimestamp.</summary>
        public DateTime ItsTimestamp
        {
            get
            {
                return this.itsTimestamp;
            }

            set
            {
                this.itsTimestamp = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>The reset color scheme.</summary>
        public void ResetColorScheme()
        {
            // Applies the provider's current display colors to the form background and to the
            // label and link text. The text boxes, the button and the link's LinkColor keep the
            // colors set in InitializeComponent.
            var backColor = this.sp.ItsDisplayColorScheme.ItsBackColor;
            var foreColor = this.sp.ItsDisplayColorScheme.ItsForeColor;
            this.BackColor = backColor;
            this.noteLabel.ForeColor = foreColor;
            this.noteNameLabel.ForeColor = foreColor;
            this.addImageLabel.ForeColor = foreColor;
            this.addImageLink.ForeColor = foreColor;
            this.noImageLabel.ForeColor = foreColor;
        }

        #endregion

        #region Methods

        /// <summary>Localizes the interface texts.</summary>
        private void LocalizeInterface()
        {
            // The name and note labels get a colon appended to their localized text.
            this.noteNameLabel.Text = string.Format(@"{0}:", LocalizedValueResolver.Localize(WellaRexLI.ModifyNoteForm_NoteNameLabel));
            this.noteLabel.Text = string.Format(@"{0}:", LocalizedValueResolver.Localize(WellaRexLI.ModifyNoteForm_NoteLabel));
            this.addImageLabel.Text = LocalizedValueResolver.Localize(WellaRexLI.ModifyNoteForm_AddImageLabel);
            this.addImageLink.Text = LocalizedValueResolver.Localize(WellaRexLI.ModifyNoteForm_AddImageLink);
            this.okButton.Text = LocalizedValueResolver.Localize(WellaRexLI.ModifyNoteForm_OkButton);
            this.Text = LocalizedValueResolver.Localize(WellaRexLI.ModifyNoteForm_Title);
            // Applies the colors once at construction. ResetColorScheme is public, so it can run
            // again later.
            this.ResetColorScheme();
        }

        /// <summary>The modify note form_ drag drop.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void ModifyNoteForm_DragDrop(object sender, DragEventArgs e)
        {
            // GetData returns null when the dropped data carries no file list, as with dragged
            // text, and the check below ignores such a drop.
            var fileArray = (string[])e.Data.GetData(DataFormats.FileDrop);

            if (fileArray == null)
            {
                return;
            }

            // Only the first file of a multi-file drop is used, and it replaces any image chosen
            // earlier.
            this.noteImage = new Bitmap(fileArray[0]);
            this.SetImageFileName(fileArray[0]);
        }

        /// <summary>The modify note form_ drag enter.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void ModifyNoteForm_DragEnter(object sender, DragEventArgs e)
        {
            // Every drag is accepted with a copy effect whatever its data, and the drop handler
            // does the filtering.
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>The modify note form_ drag over.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void ModifyNoteForm_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>The set image file name.</summary>
        /// <param name="fileName">The file name.</param>
        private void SetImageFileName(string fileName)
        {
            // Reuses noImageLabel, which sits where the add-image prompt is, to show the file name
            // without its folder.
            this.noImageLabel.Text = string.Format(@"{0}: {1}", LocalizedValueResolver.Localize(WellaRexLI.ModifyNoteForm_FileLabel), Path.GetFileName(fileName));
            this.noImageLabel.Visible = true;

            this.addImageLabel.Visible = false;
            this.addImageLink.Visible = false;
        }

        /// <summary>Clears this instance.</summary>
        public void Clear()
        {
            // Resets to the default DateTime. A caller creating a new note therefore sets
            // ItsTimestamp after Clear, and OkButton_Click copies that value into the new note.
            this.itsTimestamp = new DateTime();
            this.itsNote = null;
            this.noImageLabel.Visible = false;

            this.addImageLabel.Visible = true;
            this.addImageLink.Visible = true;
            this.noteNameTextBox.Clear();
            this.noteTextBox.Clear();

            // Puts focus in the name box so typing can start at once.
            this.noteNameTextBox.Select();
            this.noteImage = null;
        }

        /// <summary>Sets the note.</summary>
        /// <param name="note">The note.</param>
        public void SetNote(Note note)
        {
            this.ItsNote = note;
            // Keeps the note's own timestamp; OkButton_Click never changes the timestamp of an
            // existing note.
            this.itsTimestamp = this.ItsNote.ItsTimeStamp;
            this.noteImage = this.ItsNote.ItsImage;

            this.noteNameTextBox.Text = this.ItsNote.ItsName;
            this.noteTextBox.Text = this.ItsNote.ItsNote;
        }
        #endregion

        /// <summary>The dispose.</summary>
        /// <param name="disposing">The disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent never assigns components, so the null-conditional call skips
                // it while it is null.
                this.components?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>The initialize component.</summary>
        private void InitializeComponent()
        {
            this.noteNameTextBox = new System.Windows.Forms.TextBox();
            this.noteNameLabel = new System.Windows.Forms.Label();
            this.noteLabel = new System.Windows.Forms.Label();
            this.noteTextBox = new System.Windows.Forms.TextBox();
            this.addImageLabel = new System.Windows.Forms.Label();
            this.addImageLink = new System.Windows.Forms.LinkLabel();
            this.okButton = new System.Windows.Forms.Button();
            this.noImageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // noteNameTextBox
            //
            this.noteNameTextBox.Location = new System.Drawing.Point(84, 9);
            this.noteNameTextBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.noteNameTextBox.MaxLength = 50;
            this.noteNameTextBox.Name = @"noteNameTextBox";
            this.noteNameTextBox.Size = new System.Drawing.Size(304, 26);
            this.noteNameTextBox.TabIndex = 0;
            //
            // noteNameLabel
            //
            this.noteNameLabel.AutoSize = true;
            this.noteNameLabel.Location = new System.Drawing.Point(18, 14);
            this.noteNameLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.noteNameLabel.Name = @"noteNameLabel";
            this.noteNameLabel.Size = new System.Drawing.Size(88, 20);
            this.noteNameLabel.TabIndex = 1;
            this.noteNameLabel.Text = @"noteNameLabel";
            //
            // noteLabel
            //
            this.noteLabel.AutoSize = true;
            this.noteLabel.Location = new System.Drawing.Point(18, 54);
            this.noteLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.noteLabel.Name = @"noteLabel";
            this.noteLabel.Size = new System.Drawing.Size(80, 20);
            this.noteLabel.TabIndex = 3;
            this.noteLabel.Text = @"noteLabel";
            //
            // noteTextBox
            //
            this.noteTextBox.Location = new System.Drawing.Point(84, 49);
            this.noteTextBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.noteTextBox.Multiline = true;
            this.noteTextBox.Name = @"noteTextBox";
            this.noteTextBox.Size = new System.Drawing.Size(304, 113);
            this.noteTextBox.TabIndex = 2;
            //
            // addImageLabel
            //
            this.addImageLabel.AutoSize = true;
            this.addImageLabel.Location = new System.Drawing.Point(22, 185);
            this.addImageLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.addImageLabel.Name = @"addImageLabel";
            this.addImageLabel.Size = new System.Drawing.Size(125, 20);
            this.addImageLabel.TabIndex = 4;
            this.addImageLabel.Text = @"addImageLabel";
            //
            // addImageLink
            //
            this.addImageLink.LinkColor = System.Drawing.Color.FromArgb(204, 51, 0);
            this.addImageLink.Location = new System.Drawing.Point(164, 185);
            this.addImageLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.addImageLink.Name = @"addImageLink";
            this.addImageLink.Size = new System.Drawing.Size(231, 31);
            this.addImageLink.TabIndex = 5;
            this.addImageLink.TabStop = true;
            this.addImageLink.Text = @"addImageLink";
            this.addImageLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.AddImageLink_LinkClicked);
            //
            // okButton
            //
            this.okButton.Location = new System.Drawing.Point(292, 215);
            this.okButton.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.okButton.Name = @"okButton";
            this.okButton.Size = new System.Drawing.Size(98, 35);
            this.okButton.TabIndex = 6;
            this.okButton.Text = @"okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            //
            // noImageLabel
            //
            this.noImageLabel.AutoSize = true;
            this.noImageLabel.Location = new System.Drawing.Point(18, 185);
            this.noImageLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.noImageLabel.Name = @"noImageLabel";
            this.noImageLabel.Size = new System.Drawing.Size(91, 20);
            this.noImageLabel.TabIndex = 7;
            this.noImageLabel.Text = @"noImageLabel";
            this.noImageLabel.Visible = false;
            //
            // ModifyNoteForm
            //
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(396, 229);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.addImageLink);
            this.Controls.Add(this.addImageLabel);
            this.Controls.Add(this.noteLabel);
            this.Controls.Add(this.noteTextBox);
            this.Controls.Add(this.noteNameLabel);
            this.Controls.Add(this.noteNameTextBox);
            this.Controls.Add(this.noImageLabel);
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(418, 285);
            this.Name = @"ModifyNoteForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ModifyNoteForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ModifyNoteForm_DragEnter);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.ModifyNoteForm_DragOver);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>The add image link_ link clicked.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void AddImageLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The filter limits the choices to files with BMP, JPG and GIF extensions.
            var fileDialog = new OpenFileDialog { Filter = @"Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF" };

            // Cancelling the dialog keeps whatever image was chosen before.
            if (fileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            if (string.IsNullOrEmpty(fileDialog.FileName))
            {
                return;
            }

            this.noteImage = new Bitmap(fileDialog.FileName);
            this.SetImageFileName(fileDialog.FileName);
        }

        /// <summary>The ok button_ click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // The palette is read at click time, so a new note gets a color from the current
            // scheme.
            var apColors = this.sp.ItsDisplayColorScheme.ItsApColors;

            // A null note means the form was cleared for a new note. Otherwise the note given to
            // SetNote is edited in place, so the caller's reference sees the changes.
            if (this.ItsNote == null)
            {
                // colorInc is static, so one counter is shared by every instance of this form.
                // Consecutive new notes cycle through the palette; with three colors the indices
                // run 0, 1, 2, 0.
                this.ItsNote = new Note()
                {
                    ItsColor = ColorsExtension.ToDrawingColor(ColorsExtension.ToColor(apColors[colorInc++ % apColors.Count])),
                    ItsTimeStamp = this.ItsTimestamp,
                    ItsImage = this.noteImage,
                    ItsName = this.noteNameTextBox.Text,
                    ItsNote = this.noteTextBox.Text
                };
            }
            else
            {
                this.ItsNote.ItsImage = this.noteImage;
                this.ItsNote.ItsName = this.noteNameTextBox.Text;
                this.ItsNote.ItsNote = this.noteTextBox.Text;
            }

            // Closes after either branch, so the caller reads the outcome from ItsNote.
            this.Close();
        }

        #region Fields

        /// <summary>The components.</summary>
        private IContainer components;

        /// <summary>The add image link.</summary>
        private System.Windows.Forms.LinkLabel addImageLink;

        /// <summary>The add image label.</summary>
        private System.Windows.Forms.Label addImageLabel;

        /// <summary>The no image label.</summary>
        private System.Windows.Forms.Label noImageLabel;

        /// <summary>The note label.</summary>
        private System.Windows.Forms.Label noteLabel;

        /// <summary>The note name label.</summary>
        private System.Windows.Forms.Label noteNameLabel;

        /// <summary>The note name text box.</summary>
        private System.Windows.Forms.TextBox noteNameTextBox;

        /// <summary>The note text box.</summary>
        private System.Windows.Forms.TextBox noteTextBox;

        /// <summary>The ok button.</summary>
        private System.Windows.Forms.Button okButton;
        #endregion
    }
}
