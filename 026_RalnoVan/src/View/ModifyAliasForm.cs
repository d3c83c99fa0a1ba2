/*
 * Dialog for editing the alias of one Wi-Fi table row. SetFormValues shows the row's alias and
 * radio MAC and preloads the text box. Enter or OK commits and closes the form, setting ItsAlias
 * only when the text differs from the row's alias. A caller reading ItsAlias after the form closes
 * gets null when no changed alias was committed. Colors come from the StyleProvider.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Windows.Helpers;

namespace RalnoVan.View
{
    public partial class ModifyAliasForm : Form
    {
        private readonly StyleProvider styleProvider;
        private WifiTableRow tableRow;
        private string alias;

        public string ItsAlias
        {
            get { return alias; }
            protected set { alias = value; }
        }

        public ModifyAliasForm(StyleProvider sp)
        {
            styleProvider = sp;
            InitializeComponent();
            LocalizeText();
            AttachEvents();
        }

        private void LocalizeText()
        {
            // These stay blank until SetFormValues fills them from a row.
            apLabel.Text = string.Empty;
            macLabel.Text = string.Empty;
            aliasTextbox.Text = string.Empty;
            macAddrLabel.Text = LocalizedValueResolver.Localize("MAC");
            apNameLabel.Text = LocalizedValueResolver.Localize("Network Name:");
            typeIntoLabel.Text = LocalizedValueResolver.Localize("Type into box:");
            okButton.Text = LocalizedValueResolver.Localize("OK");
            this.Text = LocalizedValueResolver.Localize("Edit Wi-Fi Aliases");
            ApplyColorScheme();
        }

        private void AttachEvents()
        {
            aliasTextbox.KeyPress += AliasTextbox_KeyPress;
        }

        public void ResetColorScheme()
        {
            ApplyColorScheme();
        }

        private void ApplyColorScheme()
        {
            Color backColor = styleProvider.ItsDisplayColorScheme.ItsBackColor;
            Color foreColor = styleProvider.ItsDisplayColorScheme.ItsForeColor;
            BackColor = backColor;
            macAddrLabel.ForeColor = foreColor;
            apNameLabel.ForeColor = foreColor;
            apLabel.ForeColor = foreColor;
            macLabel.ForeColor = foreColor;
            typeIntoLabel.ForeColor = foreColor;
        }

        private void AliasTextbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every typed character, not only the first, is checked against
            // WifiNameRules.IsIllegalFirstChar, and the key is dropped when it matches.
            e.Handled = WifiNameRules.IsIllegalFirstChar(e.KeyChar.ToString(CultureInfo.InvariantCulture));
            if (e.KeyChar != '\r' && e.KeyChar != Convert.ToChar(Keys.Return))
            {
                return;
            }
            // Marking Enter handled keeps it out of the text before the form commits and closes.
            e.Handled = true;
            CommitAlias();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            CommitAlias();
        }

        private void CommitAlias()
        {
            // This needs SetFormValues to have stored a non-null row first. Equal text leaves
            // ItsAlias null, so the caller sees no change.
            if (aliasTextbox.Text != tableRow.ItsApAliasString)
            {
                ItsAlias = aliasTextbox.Text;
            }
            Close();
        }

        public void SetFormValues(WifiTableRow row)
        {
            if (row == null)
            {
                return;
            }
            tableRow = row;
            apLabel.Text = tableRow.ItsApAliasString;
            macLabel.Text = tableRow.ItsRadioMacString;
            aliasTextbox.Text = tableRow.ItsApAliasString;
            // Focusing the box and selecting all its text lets the first keystroke replace the old
            // alias.
            aliasTextbox.Select();
            // Clearing ItsAlias stops an alias committed earlier from carrying over when the form
            // is reused.
            ItsAlias = null;
            aliasTextbox.SelectAll();
        }
    }
}
