/*
 * Provides a small modal dialog that edits one classifier name. The constructor pre-fills the text
 * box with the current name, and clicking OK copies the trimmed text into MyNewClassifierName
 * before the dialog returns OK. Cancel leaves that property null, so callers should read it only
 * after an OK result.
 */
namespace RalnoVan.View.DeviceClassification
{
    #region

    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    #endregion

    public sealed class ClassifierSignatureEditForm : Form
    {
        #region Fields

        /// <summary>The components.</summary>
        private IContainer components;

        /// <summary>The label 1.</summary>
        private Label label1;

        /// <summary>The my txt new name.</summary>
        private TextBox myTxtNewName;

        /// <summary>The btn ok.</summary>
        private Button btnOk;

        /// <summary>The btn cancel.</summary>
        private Button btnCancel;

        /// <summary>The my new classifier name.</summary>
        private string myNewClassifierName;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="ClassifierSignatureEditForm" /> class.</summary>
        /// <param name="name">The name.</param>
        public ClassifierSignatureEditForm(string name)
        {
            // The designer setup must run first, since it creates the text box that the next line
            // fills.
            this.InitializeComponent();

            this.myTxtNewName.Text = name;
        }

        #endregion

        #region Properties

        /// <summary>Gets MyNewClassifierName.</summary>
        public string MyNewClassifierName
        {
            get
            {
                return this.myNewClassifierName;
            }

            private set
            {
                this.myNewClassifierName = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>The on classifier name changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnClassifierNameChanged(object sender, EventArgs e)
        {
            string txt = this.myTxtNewName.Text;
            if (txt != null)
            {
                // Trimming drops surrounding spaces, so "  Oven " is stored as "Oven"; an
                // all-blank entry becomes an empty string, not null.
                this.MyNewClassifierName = this.myTxtNewName.Text.Trim();
            }
        }

        /// <summary>The dispose.</summary>
        /// <param name="disposing">The disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Only a disposing call releases the designer's component container; the base form
            // then frees the controls it owns.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>The initialize component.</summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.myTxtNewName = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";

            // myTxtNewName
            this.myTxtNewName.Location = new System.Drawing.Point(12, 25);
            this.myTxtNewName.Name = "myTxtNewName";
            this.myTxtNewName.Size = new System.Drawing.Size(206, 20);
            this.myTxtNewName.TabIndex = 1;

            // btnOk
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(87, 61);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(61, 24);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += this.OnClassifierNameChanged;

            // btnCancel
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(154, 61);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 24);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            // ClassifierSignatureEditForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(230, 97);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.myTxtNewName);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClassifierSignatureEditForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Edit Classifier Signature";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
