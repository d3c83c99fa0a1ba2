/*
 * Dialog that collects a category and a name for a new classifier signature. The constructor loads
 * the existing classifier names into the name box's autocomplete source and binds the category
 * list. As the user types, HandleKeyUpEvent enables OK only for a non-blank name. When the text
 * exactly matches an existing name, it shows the replace/add options and grows the form from 233
 * to 321 pixels high. Clicking OK copies the trimmed name, the category key and the checkbox and
 * radio states into read-only properties, which the caller reads after the dialog closes with OK.
 */
using RalnoVan.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalnoVan.View.Classifier
{
    public class NewClassifierSignatureForm : Form
    {
        #region Fields
        private System.ComponentModel.IContainer components = null;
        private ComboBox categoriesComboBox;
        private Label nameLabel;
        private CheckBox submitToLibrary;
        private Button cancelButton;
        private Button OkButton;
        private Label categoryLabel;
        private ComboBox classifierComboBox;
        private FlowLayoutPanel optionsFlowPanel;
        private Panel buttonPanel;
        private Panel previousSignatureGroupBox;
        private RadioButton addToExistingClassifier;
        private RadioButton replaceExistingClassifier;
        private Label warningLabel;
        private PictureBox warningPictureBox;
        private CheckBox seePreviousSignature;
        /// <summary>
        /// Set only on OK; true when the trimmed name is not among the existing classifier names.
        /// </summary>
        private bool isNameNew;
        private bool addToExistingClassifierFlag;
        private int newClassifierCategoryId;
        private string newClassifierName;
        private bool submitToLibraryFlag;
        private bool useExistingOutlineFlag;
        #endregion

        #region Constructors
        public NewClassifierSignatureForm(IEnumerable<string> userClassifiersNames, IList<KeyValuePair<int, string>> classifierCategoryNames)
        {
            InitializeComponent();
            Initialize();
            // Must run before any typing, because the key handler and the OK handler look names up
            // in the autocomplete source it creates.
            InitializeClassifiers(userClassifiersNames);
            InitializeClassifierCategories(classifierCategoryNames);
        }
        #endregion

        #region Constants
        /// <summary>
        /// Whole-form heights, with the existing-name warning panel shown and without it.
        /// </summary>
        static readonly int FormHeightWh = 321;
        static readonly int FormHeightNoWh = 233;
        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            categoriesComboBox = new ComboBox();
            nameLabel = new Label();
            submitToLibrary = new CheckBox();
            cancelButton = new Button();
            OkButton = new Button();
            categoryLabel = new Label();
            classifierComboBox = new ComboBox();
            optionsFlowPanel = new FlowLayoutPanel();
            previousSignatureGroupBox = new Panel();
            seePreviousSignature = new CheckBox();
            addToExistingClassifier = new RadioButton();
            replaceExistingClassifier = new RadioButton();
            warningLabel = new Label();
            warningPictureBox = new PictureBox();
            buttonPanel = new Panel();
            optionsFlowPanel.SuspendLayout();
            previousSignatureGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)warningPictureBox).BeginInit();
            buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // categoriesComboBox
            // 
            categoriesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            categoriesComboBox.FormattingEnabled = true;
            categoriesComboBox.Location = new System.Drawing.Point(10, 28);
            categoriesComboBox.Name = "categoriesComboBox";
            categoriesComboBox.Size = new System.Drawing.Size(265, 21);
            categoriesComboBox.TabIndex = 0;
            // 
            // nameLabel
            // 
            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(7, 63);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new System.Drawing.Size(38, 13);
            nameLabel.TabIndex = 1;
            nameLabel.Text = "Name:";
            // 
            // submitToLibrary
            // 
            submitToLibrary.AutoSize = true;
            submitToLibrary.Location = new System.Drawing.Point(3, 102);
            submitToLibrary.Margin = new Padding(3, 10, 3, 10);
            submitToLibrary.Name = "submitToLibrary";
            submitToLibrary.Size = new System.Drawing.Size(196, 17);
            submitToLibrary.TabIndex = 2;
            submitToLibrary.Text = "Submit signature to the library";
            submitToLibrary.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(130, 7);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(64, 27);
            cancelButton.TabIndex = 4;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // OkButton
            // 
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Location = new System.Drawing.Point(200, 7);
            OkButton.Name = "OkButton";
            OkButton.Size = new System.Drawing.Size(64, 27);
            OkButton.TabIndex = 3;
            OkButton.Text = "OK";
            OkButton.UseVisualStyleBackColor = true;
            OkButton.Click += new EventHandler(HandleOkButtonClickEvent);
            // 
            // categoryLabel
            // 
            categoryLabel.AutoSize = true;
            categoryLabel.Location = new System.Drawing.Point(8, 8);
            categoryLabel.Name = "categoryLabel";
            categoryLabel.Size = new System.Drawing.Size(52, 13);
            categoryLabel.TabIndex = 11;
            categoryLabel.Text = "Category:";
            // 
            // classifierComboBox
            // 
            classifierComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            classifierComboBox.FormattingEnabled = true;
            classifierComboBox.Location = new System.Drawing.Point(10, 85);
            classifierComboBox.Name = "classifierComboBox";
            classifierComboBox.Size = new System.Drawing.Size(264, 21);
            classifierComboBox.TabIndex = 12;
            classifierComboBox.KeyUp += new KeyEventHandler(HandleKeyUpEvent);
            // 
            // optionsFlowPanel
            // 
            optionsFlowPanel.Controls.Add(previousSignatureGroupBox);
            optionsFlowPanel.Controls.Add(submitToLibrary);
            optionsFlowPanel.Controls.Add(buttonPanel);
            optionsFlowPanel.Location = new System.Drawing.Point(10, 112);
            optionsFlowPanel.Margin = new Padding(0);
            optionsFlowPanel.Name = "optionsFlowPanel";
            optionsFlowPanel.Size = new System.Drawing.Size(265, 168);
            optionsFlowPanel.TabIndex = 14;
            // 
            // previousSignatureGroupBox
            // 
            previousSignatureGroupBox.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
            previousSignatureGroupBox.BorderStyle = BorderStyle.FixedSingle;
            previousSignatureGroupBox.Controls.Add(seePreviousSignature);
            previousSignatureGroupBox.Controls.Add(addToExistingClassifier);
            previousSignatureGroupBox.Controls.Add(replaceExistingClassifier);
            previousSignatureGroupBox.Controls.Add(warningLabel);
            previousSignatureGroupBox.Controls.Add(warningPictureBox);
            previousSignatureGroupBox.Location = new System.Drawing.Point(0, 0);
            previousSignatureGroupBox.Margin = new Padding(0);
            previousSignatureGroupBox.Name = "previousSignatureGroupBox";
            previousSignatureGroupBox.Size = new System.Drawing.Size(265, 92);
            previousSignatureGroupBox.TabIndex = 13;
            previousSignatureGroupBox.Visible = false;
            // 
            // seePreviousSignature
            // 
            seePreviousSignature.AutoSize = true;
            seePreviousSignature.Checked = true;
            seePreviousSignature.CheckState = CheckState.Checked;
            seePreviousSignature.Location = new System.Drawing.Point(51, 69);
            seePreviousSignature.Name = "seePreviousSignature";
            seePreviousSignature.Size = new System.Drawing.Size(117, 17);
            seePreviousSignature.TabIndex = 4;
            seePreviousSignature.Text = "Use existing outline";
            seePreviousSignature.UseVisualStyleBackColor = true;
            // 
            // addToExistingClassifier
            // 
            addToExistingClassifier.AutoSize = true;
            addToExistingClassifier.Checked = true;
            addToExistingClassifier.Location = new System.Drawing.Point(33, 48);
            addToExistingClassifier.Name = "addToExistingClassifier";
            addToExistingClassifier.Size = new System.Drawing.Size(137, 17);
            addToExistingClassifier.TabIndex = 3;
            addToExistingClassifier.TabStop = true;
            addToExistingClassifier.Text = "Add to existing classifier";
            addToExistingClassifier.UseVisualStyleBackColor = true;
            addToExistingClassifier.CheckedChanged += new EventHandler(HandleAddToExistingClassifierCheckedChanged);
            // 
            // replaceExistingClassifier
            // 
            replaceExistingClassifier.AutoSize = true;
            replaceExistingClassifier.Location = new System.Drawing.Point(33, 25);
            replaceExistingClassifier.Name = "replaceExistingClassifier";
            replaceExistingClassifier.Size = new System.Drawing.Size(146, 17);
            replaceExistingClassifier.TabIndex = 2;
            replaceExistingClassifier.Text = "Replace existing classifier";
            replaceExistingClassifier.UseVisualStyleBackColor = true;
            // 
            // warningLabel
            // 
            warningLabel.AutoSize = true;
            warningLabel.Location = new System.Drawing.Point(30, 6);
            warningLabel.Margin = new Padding(0, 0, 3, 0);
            warningLabel.Name = "warningLabel";
            warningLabel.Size = new System.Drawing.Size(200, 13);
            warningLabel.TabIndex = 1;
            warningLabel.Text = "A classifier with this name already exists.";
            warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // warningPictureBox
            // 
            warningPictureBox.Location = new System.Drawing.Point(2, 2);
            warningPictureBox.Name = "warningPictureBox";
            warningPictureBox.Size = new System.Drawing.Size(24, 24);
            warningPictureBox.TabIndex = 0;
            warningPictureBox.TabStop = false;
            // 
            // buttonPanel
            // 
            buttonPanel.Controls.Add(OkButton);
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Location = new System.Drawing.Point(0, 129);
            buttonPanel.Margin = new Padding(0);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new System.Drawing.Size(265, 39);
            buttonPanel.TabIndex = 14;
            // 
            // NewClassifierSignatureForm
            // 
            AcceptButton = OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackgroundImageLayout = ImageLayout.None;
            ClientSize = new System.Drawing.Size(284, 283);
            this.Controls.Add(optionsFlowPanel);
            this.Controls.Add(classifierComboBox);
            this.Controls.Add(categoryLabel);
            this.Controls.Add(nameLabel);
            this.Controls.Add(categoriesComboBox);
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "NewClassifierSignatureForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            this.Text = "New Classifier Signature";
            optionsFlowPanel.ResumeLayout(false);
            optionsFlowPanel.PerformLayout();
            previousSignatureGroupBox.ResumeLayout(false);
            previousSignatureGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)warningPictureBox).EndInit();
            buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Mutators / Events: User Control
        public bool IsNameNew
        {
            get { return isNameNew; }
            private set { isNameNew = value; }
        }
        public bool ItsAddToExistingClassifierFlag
        {
            get { return addToExistingClassifierFlag; }
            private set { addToExistingClassifierFlag = value; }
        }
        public int ItsNewClassifierCategoryId
        {
            get { return newClassifierCategoryId; }
            private set { newClassifierCategoryId = value; }
        }
        public string ItsNewClassifierName
        {
            get { return newClassifierName; }
            private set { newClassifierName = value; }
        }
        public bool ItsSubmitToLibraryFlag
        {
            get { return submitToLibraryFlag; }
            private set { submitToLibraryFlag = value; }
        }
        public bool ItsUseExistingOutlineFlag
        {
            get { return useExistingOutlineFlag; }
            private set { useExistingOutlineFlag = value; }
        }
        #endregion

        #region Private: User Control
        private void InitializeClassifierCategories(IList<KeyValuePair<int, string>> classifierCategories)
        {
            // Each item is a KeyValuePair, so the OK handler can cast SelectedItem back to one and
            // read its Key as the category id.
            categoriesComboBox.DataSource = classifierCategories;
            categoriesComboBox.DisplayMember = "Value";
            categoriesComboBox.ValueMember = "Key";
        }
        private void HandleAddToExistingClassifierCheckedChanged(object sender, EventArgs e)
        {
            // The two radio buttons share a container and exclude each other, so this runs when
            // either changes; the outline checkbox is usable only while adding to an existing
            // classifier.
            seePreviousSignature.Enabled = addToExistingClassifier.Checked;
        }
        private void Initialize()
        {
            // Starts at the short height because the warning panel stays hidden until a typed name
            // matches.
            Size = new System.Drawing.Size(Size.Width, FormHeightNoWh);
            // Stays disabled until a key-up sees a non-blank name.
            OkButton.Enabled = false;
            warningPictureBox.Image = Resources.ExclamIcon;
            previousSignatureGroupBox.Visible = false;
            seePreviousSignature.Enabled = addToExistingClassifier.Checked;
        }
        /// <summary>
        /// Returns whether the classifier name is empty or just whitespace.
        /// </summary>
        private bool IsNotClassifierEmpty()
        {
            string newClassifierName = classifierComboBox.Text;
            if (!String.IsNullOrEmpty(newClassifierName))
            {
                // Returns true for blank text such as "   " and false once any non-space character
                // is present, so callers treat true as "nothing usable typed".
                return newClassifierName.Trim() == "";
            }
            else
            {
                return true;
            }
        }
        private void HandleKeyUpEvent(object sender, KeyEventArgs e)
        {
            // Runs on every key release, so clearing the box disables OK again; the early return
            // leaves the panel and height as they were.
            bool isNameEmpty = IsNotClassifierEmpty();
            OkButton.Enabled = !isNameEmpty;
            if (isNameEmpty == true)
            {
                return;
            }
            this.SuspendLayout();
            // The match is exact and case-sensitive on the untrimmed text: with "Alpha" existing,
            // typing "alpha" or "Alpha " keeps the panel hidden.
            previousSignatureGroupBox.Visible = classifierComboBox.AutoCompleteCustomSource.Contains(classifierComboBox.Text);
            // The flow panel skips the hidden warning panel and moves the buttons up, so the form
            // shrinks to 233 to match; with the panel shown it grows to 321.
            Size = previousSignatureGroupBox.Visible ? new System.Drawing.Size(Size.Width, FormHeightWh) : new System.Drawing.Size(Size.Width, FormHeightNoWh);
            this.ResumeLayout();
        }
        private void HandleOkButtonClickEvent(object sender, EventArgs e)
        {
            if (IsNotClassifierEmpty() == true)
            {
                return;
            }

            // Trimming here means "  Alpha  " is saved and looked up as "Alpha".
            ItsNewClassifierName = classifierComboBox.Text.Trim();
            IsNameNew = !classifierComboBox.AutoCompleteCustomSource.Contains(ItsNewClassifierName);
            ItsNewClassifierCategoryId = ((KeyValuePair<int, string>)categoriesComboBox.SelectedItem).Key;
            ItsSubmitToLibraryFlag = submitToLibrary.Checked;
            ItsAddToExistingClassifierFlag = addToExistingClassifier.Checked;
            // Read even while the checkbox is disabled, so it keeps whatever state it had; it is
            // meaningful only together with ItsAddToExistingClassifierFlag.
            ItsUseExistingOutlineFlag = seePreviousSignature.Checked;
        }
        private void InitializeClassifiers(IEnumerable<string> classifierNames)
        {
            classifierComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            classifierComboBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            // A fresh collection means only the supplied names count as existing; duplicate names
            // in the input do no harm, since lookups only test membership.
            classifierComboBox.AutoCompleteCustomSource = new AutoCompleteStringCollection();
            classifierComboBox.AutoCompleteCustomSource.AddRange(classifierNames.ToArray());
            // Puts keyboard focus in the name box so the user can type straight away.
            classifierComboBox.Select();
        }
        #endregion

    }
}
