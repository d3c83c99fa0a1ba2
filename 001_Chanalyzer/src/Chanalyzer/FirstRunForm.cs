/*
 * Shows a small topmost splash form with a wait cursor whose title is the application's product
 * name and whose label shows the first-run message. On a first run, the constructor itself runs
 * the application's first-time setup, pauses, and marks the run complete, so construction blocks
 * until setup ends.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace Chanalyzer
{
    public class FirstRunForm : Form
    {
        private System.ComponentModel.IContainer components;
        public Label messageLabel;
        public FirstRunForm()
        {
            InitializeComponent();
            // The message is set before StartupTasks so the forced repaint there has text to show.
            SetInitialMessage();
            StartupTasks();
        }

        private void SetInitialMessage()
        {
            string productName = default(string);
            string welcomeText = default(string);

            Cursor = Cursors.WaitCursor;

            productName = ChanalyzerApplication.GetInstance().ProductName;
            Text = productName;
            BackColor = SystemColors.Control;
            messageLabel.BackColor = SystemColors.Control;

            welcomeText = string.Concat(ChanalyzerApplication.GetInstance().FirstRunMessage, productName);
            messageLabel.Text = string.Concat(welcomeText, productName);
            messageLabel.Visible = true;
        }

        private void StartupTasks()
        {
            if (ChanalyzerApplication.GetInstance().IsFirstRun)
            {
                // The constructor has not returned to a message loop yet, so Refresh plus DoEvents
                // paints the form before the blocking setup starts.
                Refresh();
                Application.DoEvents();
            }

            if (ChanalyzerApplication.GetInstance().IsFirstRun)
            {
                ChanalyzerApplication.GetInstance().RunFirstTimeSetup();
                Thread.Sleep(EmbeddedResources.GetInt32Value(9));
                ChanalyzerApplication.GetInstance().CompleteFirstRun();
            }
        }
        
        public void UpdateMessage(string message)
        {
            messageLabel.Text = message;

            // Repaints only on the form's own thread; other callers just set the text.
            if (!InvokeRequired)
            {
                Refresh();
            }
        }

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
            this.messageLabel = new Label();
            this.SuspendLayout();
            this.messageLabel.AutoSize = false;
            this.messageLabel.Location = new Point(10, 10);
            this.messageLabel.Margin = new Padding(1);
            this.messageLabel.Name = StringResources.LookupString(39375);
            this.messageLabel.Size = new Size(33, 16);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = StringResources.LookupString(38923);
            this.messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.messageLabel.Visible = false;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = false;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(275, 50);
            this.Controls.Add(this.messageLabel);
            this.Font = new Font(StringResources.LookupString(38954)
                                            , 24F
                                            , FontStyle.Bold
                                            , GraphicsUnit.Point
                                            , ((byte)(0)));
            this.ForeColor = SystemColors.ControlText;
            this.Margin = new Padding(1);
            this.Name = StringResources.LookupString(38943);
            this.Padding = new Padding(EmbeddedResources.GetInt32Value(17)
                                            , EmbeddedResources.GetInt32Value(10)
                                            , EmbeddedResources.GetInt32Value(17)
                                            , EmbeddedResources.GetInt32Value(10));
            this.TopMost = true;
            this.ResumeLayout();
        }
    }
}
