using System;
using System.Windows.Forms;

namespace RalnoVan.View
{
    /// <summary>
    /// Asks for an interferer identifier's new name and category; read the results after
    /// ShowDialog returns OK.
    /// </summary>
    public class InterfererIdentifierEditForm : Form
    {
        /// <summary>
        /// The category indexes the block's toggle has images for.
        /// </summary>
        private const int CategoryCount = 6;

        private readonly TextBox itsNameTextBox;
        private readonly ComboBox itsCategoryComboBox;
        private readonly Button itsOkButton;

        public InterfererIdentifierEditForm(string interfererIdentifierName, int categoryIndex)
        {
            Text = "InterfererIdentifierEditForm";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(260, 100);

            itsNameTextBox = new TextBox { Left = 10, Top = 10, Width = 240, Text = interfererIdentifierName ?? string.Empty };
            itsCategoryComboBox = new ComboBox { Left = 10, Top = 40, Width = 240, DropDownStyle = ComboBoxStyle.DropDownList };
            for (int i = 0; i < CategoryCount; i++)
            {
                itsCategoryComboBox.Items.Add(i);
            }

            itsCategoryComboBox.SelectedIndex = categoryIndex >= 0 && categoryIndex < CategoryCount ? categoryIndex : 0;
            itsOkButton = new Button { Left = 94, Top = 70, Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Left = 175, Top = 70, Text = "Cancel", DialogResult = DialogResult.Cancel };
            AcceptButton = itsOkButton;
            CancelButton = cancelButton;
            Controls.AddRange(new Control[] { itsNameTextBox, itsCategoryComboBox, itsOkButton, cancelButton });

            itsNameTextBox.TextChanged += (sender, e) => UpdateForm();
            UpdateForm();
        }

        public string ItsNewInterfererIdentifierName
        {
            get { return itsNameTextBox.Text.Trim(); }
        }

        public int ItsNewInterfererIdentifierCategoryIndex
        {
            get { return itsCategoryComboBox.SelectedIndex; }
        }

        /// <summary>
        /// OK stays off while the name is blank.
        /// </summary>
        private void UpdateForm()
        {
            itsOkButton.Enabled = ItsNewInterfererIdentifierName.Length > 0;
        }
    }
}
