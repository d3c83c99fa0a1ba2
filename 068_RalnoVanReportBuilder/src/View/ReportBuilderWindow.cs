/*
 * Hosts a web browser beside a sidebar view supplied by the caller. After layout, the browser is
 * handed to the sidebar, and each loaded document scrolls to the sidebar's current element. Size
 * and location are restored from user settings on Load and saved on resize end and on move.
 * Closing never disposes the window: it is hidden once the sidebar allows it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.ReportBuilder.View
{
   public partial class ReportBuilderWindow : Form
   {
      private System.ComponentModel.IContainer components;
      private WebBrowser mainWebBrowser;
      private ReportBuilderSideBarView sidebar;

      public ReportBuilderWindow(ReportBuilderSideBarView reportBuilderView)
      {
         sidebar = (ReportBuilderSideBarView)reportBuilderView;

         // InitializeComponent creates mainWebBrowser and clears sidebar.Browser, so AttachBrowser
         // must run after it.
         InitializeComponent();
         AttachBrowser();
      }

      private void AttachBrowser()
      {
         sidebar.Browser = mainWebBrowser;
         mainWebBrowser.DocumentCompleted += SetControlsAfterDocumentLoaded;
      }

      protected override bool ShowWithoutActivation
      {
         get
         {
            return false;
         }
      }

      private void SetControlsAfterDocumentLoaded(object sender, WebBrowserDocumentCompletedEventArgs e)
      {
         if (this.mainWebBrowser.Document == null)
         {
            return;
         }

         // With no current element id there is nothing to scroll to.
         if (sidebar.CurrentElementId == null)
         {
            return;
         }

         var elem = this.mainWebBrowser.Document.GetElementById(sidebar.CurrentElementId);
         if (elem != null)
         {
            elem.ScrollIntoView(true);
         }
      }

      void UiResized(object sender, EventArgs e)
      {
         // The browser takes the width the sidebar leaves, e.g. a 950-wide window minus the 250
         // sidebar minus 9 gives 691.
         this.mainWebBrowser.Width = this.Width - sidebar.Width - 9;
      }

      public bool CanCloseReport()
      {
         return sidebar.CanCloseReport();
      }

      void ResizeWindow(object sender, EventArgs e)
      {
         Size desiredSize = Properties.Settings.Default.BrowserWindowSize;
         Point desiredLocation = Properties.Settings.Default.BrowserWindowLocation;

         if (!desiredSize.IsEmpty)
         {
            this.Size = desiredSize;
         }

         // A saved location is used only if X or Y is positive, so (0, 10) is applied but (-5, 0)
         // is ignored.
         bool isOnScreen = desiredLocation.X > 0 || desiredLocation.Y > 0;
         if (!desiredLocation.IsEmpty && isOnScreen)
         {
            this.Location = desiredLocation;
         }
      }

      void SaveWindowSize(object sender, EventArgs e)
      {
         Properties.Settings.Default.BrowserWindowSize = this.Size;
         Properties.Settings.Default.Save();
         // Finishing a resize also refreshes the report for the new size.
         sidebar.RefreshReport();
      }

      void SaveWindowLocation(object sender, EventArgs e)
      {
         // Only a visible window's position is saved.
         if (this.Visible)
         {
            Properties.Settings.Default.BrowserWindowLocation = this.Location;
            Properties.Settings.Default.Save();
         }
      }

      void WindowFormClosing(object sender, FormClosingEventArgs e)
      {
         FormClosingEventArgs ev = e;
         // Close is cancelled first, so a refusal from the sidebar keeps the window open.
         ev.Cancel = true;
         if (!CanCloseReport())
         {
            return;
         }
         sidebar.ReportWindowClosed();
         this.Hide();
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
         ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportBuilderWindow));

         mainWebBrowser = new WebBrowser();

         this.SuspendLayout();

         // sidebar
         sidebar.BackColor = SystemColors.Window;
         sidebar.Browser = null;
         sidebar.Dock = DockStyle.Left;
         sidebar.Location = new Point(700, 0);
         sidebar.MaximumSize = new Size(250, 0);
         sidebar.MinimumSize = new Size(250, 0);
         sidebar.Name = "sidebar";
         sidebar.Parent = null;
         sidebar.Size = new Size(250, 600);
         sidebar.TabIndex = 1;
         sidebar.Visible = false;

         // mainWebBrowser
         mainWebBrowser.Dock = DockStyle.Left;
         mainWebBrowser.ScriptErrorsSuppressed = true;
         mainWebBrowser.WebBrowserShortcutsEnabled = false;
         mainWebBrowser.Location =
            new Point(0, 0);
         mainWebBrowser.MinimumSize = new Size(20, 20);
         mainWebBrowser.Name = "mainWebBrowser";
         mainWebBrowser.Size =
            new Size(700, 600);
         mainWebBrowser.TabIndex = 0;

         // ReportBuilderWindow
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.ClientSize = new Size(950, 600);
         this.Controls.Add(this.sidebar);
         this.Controls.Add(this.mainWebBrowser);
         this.Icon = Properties.Resources.chirpicon;
         this.MinimumSize = new Size(640, 480);
         this.Name = "ReportBuilder";
         this.Text = "ReportBuilder";
         this.ShowInTaskbar = false;
         this.FormClosing += WindowFormClosing;
         this.Load += ResizeWindow;
         this.ResizeEnd += SaveWindowSize;
         this.Move += SaveWindowLocation;
         this.Resize += UiResized;
         this.ResumeLayout(false);
      }
   }
}
