/*
 * Shows an opt-in dialog for sharing usage data. Its text comes from an RTF file in the roaming
 * application data folder, with a built-in message when that file is absent. ShowDialog must be
 * given a synchronizer first: it seeds the checkbox from the synchronizer's flag and records that
 * starting value. The form's Closed event is wired to checkBoxOptIn_CheckedChanged, so the chosen
 * state is pushed back once, when the dialog closes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using RalnoVan.Helper;
using RalnoVan.Html;
using RalnoVan.UnilyticsLogger.Services;
using Chanalyzer.Infrastructure;

namespace RalnoVan.View
{
    public partial class CustomerFeedbackDialog : Form
    {
        private bool itsOptInCheckEntry;
        private OptInStateSynchronizer itsSynchronizer;

        public CustomerFeedbackDialog()
        {
            InitializeComponent();
        }

        public new void ShowDialog(OptInStateSynchronizer optInStateSynchronizer)
        {
            itsSynchronizer = optInStateSynchronizer;
            // Remembers the flag as it was on entry, so closing without a net change makes no Sync
            // call.
            checkBoxOptIn.Checked = itsOptInCheckEntry = itsSynchronizer.ItsOptInFlag;
            
            string file = string.Format(@"{0}\RalnoVan\CustomerFeedback.rtf",
               Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

            if (File.Exists(file))
            {
                richTextBox.LoadFile(file);
                
            }
            else
            {
                richTextBox.Text = "Thank you for opting in to share data with RalnoVan, we appreciate it!\n" +
                    "To learn more you can see our privacy statement:  http://www.vendor.example/privacy-statement \n" +
                    "and the list of data we are collecting to date:  http://vendor.example/proj/Uni/ \n" +
                    "Uncheck the below box to end data collection.";
            }
            
            // Modal: returns once OK or the close box closes the form, which raises Closed and the
            // sync check.
            base.ShowDialog();
        }

        private void checkBoxOptIn_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking and then unticking again leaves Checked equal to the entry value, so nothing
            // is traced or synced.
            if (itsOptInCheckEntry != checkBoxOptIn.Checked)
            {
                Trace.TraceInformation("[CHECKED_EVENT] User {0} allowing data collection",
                                       checkBoxOptIn.Checked);
                itsSynchronizer.Sync(checkBoxOptIn.Checked);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void linkLabelPrivacyStatement_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkHelper.OpenLink("Privacy Statement", "http://www.vendor.example/privacy-statement");
        }
    }
}
