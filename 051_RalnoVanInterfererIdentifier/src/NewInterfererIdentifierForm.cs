/*
 * Modal dialog that asks for an interferer identifier name and category and reports the choice
 * back through read-only properties. The constructor fills the category list and the name
 * autocomplete, then UpdateForm records two form heights and starts in the collapsed state. Each
 * keystroke in the name box enables OK for a non-blank name and expands the form to show the
 * existing-entry panel when the text matches a known name. Clicking OK copies the control values
 * into the properties, which a caller reads after ShowDialog returns.
 */
using System.Windows.Forms;
using RalnoVan.Resources;
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;

namespace RalnoVan.InterfererIdentifier
{
    public partial class NewInterfererIdentifierForm : Form, INewInterfererIdentifierForm
    {
        #region Standard Constructors (1)

        /// <summary>
        /// InitializeComponent must run first because it creates the controls. UpdateForm runs last
        /// so it measures the form at its full designer size.
        /// </summary>
        public NewInterfererIdentifierForm(IEnumerable<string> userInterfererIdentifierNames,
            IList<KeyValuePair<int, string>> interfererCategoryNames)
        {
            InitializeComponent();
            PopulateInterfererCategoryDropDown(interfererCategoryNames);
            PopulateInterfererIdentifierDropDown(userInterfererIdentifierNames);
            UpdateForm();
        }

        #endregion Standard Constructors

        #region Public Properties (6)

        /// <summary>
        /// Set only at OK, from the trimmed name.
        /// </summary>
        public bool IsNameNew
        {
            get { return isNameNew; }
            private set { isNameNew=value; }
        }

        /// <summary>
        /// Mirrors the use-existing radio button at the moment OK is clicked.
        /// </summary>
        public bool ItsAddToExistingInterfererIdentifierFlag
        {
            get { return addToExistingInterfererIdentifierFlag; }
            private set { addToExistingInterfererIdentifierFlag=value; }
        }

        /// <summary>
        /// The Key of the selected category pair.
        /// </summary>
        public int ItsNewInterfererCategoryId
        {
            get { return newInterfererCategoryId; }
            private set { newInterfererCategoryId=value; }
        }

        public string ItsNewInterfererIdentifierName
        {
            get { return newInterfererIdentifierName; }
            private set { newInterfererIdentifierName=value; }
        }

        /// <summary>
        /// Has no setter; okButton_Click writes the backing field directly.
        /// </summary>
        public bool ItsSubmitToLibraryFlag
        {
            get { return submitToLibraryFlag; }
        }

        public bool ItsUseExistingOutlineFlag
        {
            get { return useExistingOutlineFlag; }
            private set { useExistingOutlineFlag=value; }
        }

        #endregion Public Properties

        #region Explicit Interface Methods (1)

        /// <summary>
        /// Explicit interface implementation, so callers holding the interface get the modal
        /// Form.ShowDialog. The result comes from the DialogResult set on the OK and Cancel
        /// buttons.
        /// </summary>
        DialogResult RalnoVan.InterfererIdentifier.INewInterfererIdentifierForm.ShowDialog()
        {
            return base.ShowDialog();
        }

        #endregion Explicit Interface Methods

        #region Event-handling Methods (3)

        private void inputNameTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown fires before the key is applied to the text, so the checks are deferred
            // until the text reflects this keystroke.
            BeginInvoke((MethodInvoker)delegate
            {
                // The dialog may close before the queued delegate runs.
                if (IsDisposed) return;
                bool isNameBlank=IsNameBlank();
                okButton.Enabled=!isNameBlank;
                if (isNameBlank) return;

                SuspendLayout();
                // The existing-entry panel shows only on an exact match against the known names.
                existingInterfererIdentifierPanel.Visible=nameComboBox.AutoCompleteCustomSource.Contains(nameComboBox.Text);
                // For example, a form 500 pixels high with the 368-pixel panel switches between
                // 500 and 132.
                this.Size=new Size(this.Size.Width,
                    (existingInterfererIdentifierPanel.Visible)? ItsHeightWithPanelActive: ItsHeightWithoutPanel);
                ResumeLayout();
            });
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A blank name leaves every result property at its default.
            if (IsNameBlank()) return;

            ItsNewInterfererIdentifierName=nameComboBox.Text.Trim();
            ItsNewInterfererCategoryId=((KeyValuePair<int, string>)categoryComboBox.SelectedItem).Key;
            // The comparison is exact and uses the trimmed name, so a known name typed with
            // surrounding spaces still counts as not new.
            IsNameNew=!nameComboBox.AutoCompleteCustomSource.Contains(ItsNewInterfererIdentifierName);
            submitToLibraryFlag=submitToLibraryCheckBox.Checked;
            ItsAddToExistingInterfererIdentifierFlag=useExistiongInterferenceRadio.Checked;
        }

        private void useExistingInterfererIdentifierRadio_CheckedChanged(object sender, EventArgs e)
        {
            // The library checkbox can be used only while the existing-outline option is selected.
            submitToLibraryCheckBox.Enabled=useExistiongInterferenceRadio.Checked;
        }

        #endregion Event-handling Methods

        #region Methods (4)

        /// <summary>
        /// True for null, empty or whitespace-only text.
        /// </summary>
        private bool IsNameBlank()
        {
            string name=nameComboBox.Text;
            if (string.IsNullOrEmpty(name)) return true;
            return name.Trim()==string.Empty;
        }

        private void PopulateInterfererCategoryDropDown(IList<KeyValuePair<int, string>> interfererCategories)
        {
            // Binds the pairs directly. Through the two constants, the list shows each pair's
            // Value and uses its Key as the value.
            categoryComboBox.DataSource=interfererCategories;
            categoryComboBox.DisplayMember=interfererIdentifierItemPropertyCategoryName;
            categoryComboBox.ValueMember=interfererIdentifierItemPropertyCategoryId;
        }
        private void PopulateInterfererIdentifierDropDown(IEnumerable<string> interfererIdentifierNames)
        {
            // The custom source is filled before AutoCompleteSource points at it.
            nameComboBox.AutoCompleteMode=AutoCompleteMode.SuggestAppend;
            nameComboBox.AutoCompleteCustomSource=new AutoCompleteStringCollection();
            nameComboBox.AutoCompleteCustomSource.AddRange(interfererIdentifierNames.ToArray());
            nameComboBox.Select();
            nameComboBox.AutoCompleteSource=AutoCompleteSource.CustomSource;
        }
        private void UpdateForm()
        {
            // Both heights come from the designer size while the panel is still counted in it. The
            // first is the collapsed height, the second the expanded one.
            ItsHeightWithoutPanel=this.Size.Height-existingInterfererIdentifierPanel.Height;
            ItsHeightWithPanelActive=this.Size.Height;
            okButton.Enabled=false;
            identifierImage.Image=ImageResources.InterfererIdentifierOutline;
            existingInterfererIdentifierPanel.Visible=false;
            this.Size=new Size(this.Size.Width, ItsHeightWithoutPanel);
            // The designer checks the radio before its CheckedChanged handler is attached, so the
            // checkbox's starting state has to be set here.
            submitToLibraryCheckBox.Enabled=useExistiongInterferenceRadio.Checked;
        }

        #endregion Methods

        #region Private Data Members (10) 

        /// <summary>
        /// Property names of KeyValuePair used for data binding.
        /// </summary>
        private const string interfererIdentifierItemPropertyCategoryName="Value";
        private const string interfererIdentifierItemPropertyCategoryId="Key";
        private bool isNameNew;
        private bool addToExistingInterfererIdentifierFlag;
        private int newInterfererCategoryId;
        private string newInterfererIdentifierName;
        private bool submitToLibraryFlag;
        private bool useExistingOutlineFlag;
        /// <summary>
        /// Form heights with and without the panel, set in UpdateForm and used on each keystroke.
        /// </summary>
        private int ItsHeightWithPanelActive;
        private int ItsHeightWithoutPanel;

        #endregion Private Data Members 

        #region Winform Controls (15) 

        private System.ComponentModel.IContainer components;
        private ComboBox categoryComboBox;
        private Label categoryLabel;
        private Button cancelButton;
        private Button okButton;
        private Label nameLabel;
        private ComboBox nameComboBox;
        private FlowLayoutPanel tableLayoutPanel1;
        private Panel newInterfererIdentifierPanel;
        private Panel existingInterfererIdentifierPanel;
        private RadioButton useExistiongInterferenceRadio;
        private RadioButton createNewInterfererIdentifierRadioButton;
        private Label identifierNameLabel;
        private PictureBox identifierImage;
        private CheckBox submitToLibraryCheckBox;

        #endregion Winform Controls
    }
}
