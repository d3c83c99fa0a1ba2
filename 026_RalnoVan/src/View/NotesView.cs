/*
 * Hosts the notes page. A control strip is docked at the top, a preview is docked on the right,
 * and a WPF table in an ElementHost fills the rest; all three views are passed in by the caller.
 * The background follows the style provider's display scheme. The control subscribes to
 * ColorSchemeChangedEvent through the aggregator and unsubscribes in the public Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Infrastructure.Events;
using Ninject;

namespace RalnoVan.View
{
    public class NotesView : UserControl
    {
        private StyleProvider ItsStyleProvider;
        private readonly IEventAggregator ItsEventAggregator;
        private System.ComponentModel.IContainer ItsComponentContainer = null;
        private ElementHost ItsTableHost;
        private NoteTableView ItsNotesTableView;
        private NotePreviewView ItsNotePreviewView;
        private NoteControlView ItsNoteControlView;

        public NotesView(IEventAggregator eventAggregator, NoteTableView noteTableView, NotePreviewView notePreviewView, NoteControlView noteControlView)
        {
            ItsEventAggregator = eventAggregator;
            ItsNoteControlView = noteControlView;
            ItsNotesTableView = noteTableView;
            ItsNotePreviewView = notePreviewView;

            // The injected views must be stored before this call, since InitializeComponent sets
            // their layout and adds them as children.
            InitializeComponent();
            HandleColorSchemeChanged();
        }

        public new void Dispose()
        {
            ItsEventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(HandleColorSchemeChanged);
            base.Dispose();
        }

        private void HandleColorSchemeChanged()
        {
            // Resolved from the kernel on each call rather than injected, so the colour below
            // comes from whatever instance the kernel returns then.
            ItsStyleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
            BackColor = ItsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
            ItsNotePreviewView.AutoSize = false;
            Name = RalnoVan.Resources.Properties.Resources.NotesDisplayName;
            ItsEventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(HandleColorSchemeChanged);
        }
        private void HandleColorSchemeChanged(EventArgs e)
        {
            BackColor = ItsStyleProvider.ItsDisplayColorScheme.ItsBackColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (ItsComponentContainer != null))
            {
                ItsComponentContainer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// WinForms docks children in reverse order of addition, so the top strip and the
        /// right-hand preview claim their space first and the table host fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            ItsTableHost = new ElementHost();
            SuspendLayout();

            // ItsNotePreviewView
            ItsNotePreviewView.Dock = DockStyle.Right;
            ItsNotePreviewView.Location = new Point(539, 40);
            ItsNotePreviewView.Name = "notePreview";
            ItsNotePreviewView.Size = new Size(300, 296);
            ItsNotePreviewView.ForeColor = Color.White;
            ItsNotePreviewView.Padding = new Padding(0, 0, 5, 0);
            ItsNotePreviewView.TabIndex = 1;

            // ItsTableHost
            ItsTableHost.Dock = DockStyle.Fill;
            ItsTableHost.Location = new Point(0, 0);
            ItsTableHost.Name = "notesTableWrapper";
            ItsTableHost.Margin = new Padding(0, 0, 310, 0);
            ItsTableHost.Size = new Size(789, 296);
            ItsTableHost.TabIndex = 1;
            ItsTableHost.Child = ItsNotesTableView;

            // ItsNoteControlView
            ItsNoteControlView.Dock = DockStyle.Top;
            ItsNoteControlView.Location = new Point(0, 0);
            ItsNoteControlView.Name = "notesControlPanel";
            ItsNoteControlView.Size = new Size(789, 40);
            ItsNoteControlView.TabIndex = 0;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ItsTableHost);
            Controls.Add(ItsNotePreviewView);
            Controls.Add(ItsNoteControlView);
            Name = "NotesPage";
            Size = new Size(789, 336);
            ResumeLayout(false);
        }
    }

}
