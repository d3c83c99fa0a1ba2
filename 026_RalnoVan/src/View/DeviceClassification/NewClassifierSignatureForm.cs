/*
 * Collects the category, name and library-submission choice for a new classifier signature in a
 * modal dialog. The constructor binds the category list to the values of the category enum and the
 * name list to the caller's names. Clicking OK reads the controls into the public properties
 * before the dialog returns OK. On Cancel the properties keep their defaults, so callers should
 * read them only after an OK result.
 */
namespace RalnoVan.View.DeviceClassification
{
    #region

    using RalnoVan.Controller.DeviceClassification;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    #endregion

    public sealed class NewClassifierSignatureForm : Form
    {
        #region Fields

        /// <summary>The components.</summary>
        private IContainer components;

        /// <summary>The comboCategory.</summary>
        private ComboBox comboCategory;

        /// <summary>The label 1.</summary>
        private Label label1;

        /// <summary>The chk auto submit.</summary>
        private CheckBox chkAutoSubmit;

        /// <summary>The btn cancel.</summary>
        private Button btnCancel;

        /// <summary>The btn ok.</summary>
        private Button btnOk;

        /// <summary>The label 2.</summary>
        private Label label2;

        /// <summary>The combo name.</summary>
        private ComboBox comboName;

        /// <summary>The is name new.</summary>
        private bool isNameNew;

        /// <summary>The my new classifier name.</summary>
        private string myNewClassifierName;

        /// <summary>The my new classifier signature category.</summary>
        private ClassifierSignatureCategory myNewClassifierSignatureCategory;

        /// <summary>The should submit to library.</summary>
        private bool shouldSubmitToLibrary;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="NewClassifierSignatureForm" /> class.</summary>
        /// <param name="userClassifiersNames">The user classifiers names.</param>
        public NewClassifierSignatureForm(IList<string> userClassifiersNames)
        {
            this.InitializeComponent();
            // Binding to the enum values fills the drop-down list, so a selected item is a boxed
            // enum value, which the OK handler casts back.
            this.comboCategory.DataSource = Enum.GetValues(typeof(ClassifierSignatureCategory));
            // The caller's list object itself becomes the data source, and the OK handler reads it
            // back to test whether a typed name already exists.
            this.comboName.DataSource = userClassifiersNames;
        }

        #endregion

        #region Properties

        /// <summary>Gets a value indicating whether IsNameNew.</summary>
        public bool IsNameNew
        {
            get
            {
                return this.isNameNew;
            }

            private set
            {
                this.isNameNew = value;
            }
        }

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

        /// <summary>Gets MyNewClassifierSignatureCategory.</summary>
        public ClassifierSignatureCategory MyNewClassifierSignatureCategory
        {
            get
            {
                return this.myNewClassifierSignatureCategory;
            }

            private set
            {
                this.myNewClassifierSignatureCategory = value;
            }
        }

        /// <summary>Gets a value indicating whether ShouldSubmitToLibrary.</summary>
        public bool ShouldSubmitToLibrary
        {
            get
            {
                return this.shouldSubmitToLibrary;
            }

            private set
            {
                this.shouldSubmitToLibrary = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>The btn ok_ click.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnBtnOkClick(object sender, EventArgs e)
        {
            // A name picked from the list already exists, so it is not new.
            if (this.comboName.SelectedItem != null)
            {
                this.IsNameNew = false;
                this.MyNewClassifierName = this.comboName.SelectedItem.ToString().Trim();
            }
            else
            {
                // With no item selected the user typed a name, which is new unless its trimmed
                // text is in the bound list. With names Oven and Phone, typing " Oven " gives
                // false and typing Camera gives true.
                var list = (IList<string>)this.comboName.DataSource;
                if (list != null)
                {
                    this.IsNameNew = !list.Contains(this.comboName.Text.Trim());
                }
                else
                {
                    // A null name list bound nothing, so any typed name counts as new.
                    this.IsNameNew = true;
                }

                // The stored name is trimmed the same way as the text tested above, so the
                // IsNameNew answer matches this value.
                this.MyNewClassifierName = this.comboName.Text.Trim();
            }

            // The cast works because the category box holds only enum values and takes no typed
            // text.
            this.MyNewClassifierSignatureCategory = (ClassifierSignatureCategory)this.comboCategory.SelectedItem;
            this.ShouldSubmitToLibrary = this.chkAutoSubmit.Checked;
        }

        /// <summary>The dispose.</summary>
        /// <param name="disposing">The disposing.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.comboCategory = new ComboBox();
            this.label1 = new Label();
            this.chkAutoSubmit = new CheckBox();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.label2 = new Label();
            this.comboName = new ComboBox();
            this.SuspendLayout();

            // comboCategory
            this.comboCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboCategory.FormattingEnabled = true;
            this.comboCategory.Location = new System.Drawing.Point(10, 28);
            this.comboCategory.Name = "comboCategory";
            this.comboCategory.Size = new System.Drawing.Size(265, 21);
            this.comboCategory.TabIndex = 0;

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name:";

            // chkAutoSubmit
            this.chkAutoSubmit.AutoSize = true;
            this.chkAutoSubmit.Location = new System.Drawing.Point(11, 132);
            this.chkAutoSubmit.Name = "chkAutoSubmit";
            this.chkAutoSubmit.Size = new System.Drawing.Size(196, 17);
            this.chkAutoSubmit.TabIndex = 2;
            this.chkAutoSubmit.Text = "Contribute this signature to library";
            this.chkAutoSubmit.UseVisualStyleBackColor = true;

            // btnCancel
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(211, 166);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 27);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            // btnOk
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(141, 166);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(64, 27);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += this.OnBtnOkClick;

            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Category:";

            // comboName
            this.comboName.FormattingEnabled = true;
            this.comboName.Location = new System.Drawing.Point(10, 85);
            this.comboName.Name = "comboName";
            this.comboName.Size = new System.Drawing.Size(264, 21);
            this.comboName.TabIndex = 12;

            // NewClassifierSignatureForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(284, 205);
            this.Controls.Add(this.comboName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.chkAutoSubmit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboCategory);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewClassifierSignatureForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Classifier Signature";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
