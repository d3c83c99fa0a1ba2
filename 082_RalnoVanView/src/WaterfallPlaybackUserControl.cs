/*
 * Hosts a WaterfallPlaybackView supplied by the caller under a top strip that holds the time-span
 * readout, a thin spacer and a row of rewind, pause, play and fast buttons, each taking its images
 * from its own image list. The control also takes the label color from the current display scheme
 * and can repaint itself from any thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Settings;
using System.Drawing;


namespace RalnoVan.View
{
    /// <summary>
    /// A user control for a waterfall playback UI
    /// </summary>
    public class WaterfallPlaybackUserControl : PlaybackUserControl
    {
        public WaterfallPlaybackUserControl(WaterfallPlaybackView waterfallPlaybackView)
        {
            // Must run before InitializeComponent, which styles this view and adds it to Controls;
            // outside design mode a null view would fail there.
            this.ItsWaterfallPlaybackView = waterfallPlaybackView;
            InitializeComponent();
            ItsLogger = new Logger( this );

            // Runs after InitializeComponent so the scheme's label color replaces the Lime set
            // there.
            SetupForColorScheme();

        }

        #region public properties

        public WaterfallPlaybackView ItsWaterfallPlaybackView
        {
            get { return itsWaterfallPlaybackView; }
            set { itsWaterfallPlaybackView = value; }
        }

        #endregion
        
        #region protected methods

        /// <summary>
        /// The components container owns the five image lists, so disposing it frees them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        
        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            if (this.DesignMode)
            {
                itsWaterfallPlaybackView = new WaterfallPlaybackView();
            }

            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaterfallPlaybackUserControl));
            this.imageList3 = new System.Windows.Forms.ImageList(this.components);
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.imageList5 = new System.Windows.Forms.ImageList(this.components);
            this.imageList4 = new System.Windows.Forms.ImageList(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pnlcontrols = new System.Windows.Forms.Panel();
            this.topRight = new System.Windows.Forms.Panel();
            System.Windows.Forms.Panel redline = new System.Windows.Forms.Panel();
            this.TimeSpanPanel.SuspendLayout();
            this.pnlcontrols.SuspendLayout();
            this.topRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // rewindButton
            // 
            this.rewindButton.FlatAppearance.BorderSize = 0;
            this.rewindButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))) );
            this.rewindButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))) );
            this.rewindButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rewindButton.ImageIndex = 1;
            this.rewindButton.ImageList = this.imageList3;
            this.rewindButton.Location = new System.Drawing.Point(52, 0);
            this.rewindButton.Size = new System.Drawing.Size(46, 24);
            this.rewindButton.TabIndex = 68;
            // 
            // pauseButton
            // 
            this.pauseButton.FlatAppearance.BorderSize = 0;
            this.pauseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))) );
            this.pauseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))) );
            this.pauseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pauseButton.ImageIndex = 1;
            this.pauseButton.ImageList = this.imageList2;
            this.pauseButton.Location = new System.Drawing.Point(98, 0);
            this.pauseButton.Size = new System.Drawing.Size(31, 24);
            this.pauseButton.TabIndex = 67;
            // 
            // playButton
            // 
            this.playButton.FlatAppearance.BorderSize = 0;
            this.playButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))) );
            this.playButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))) );
            this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.playButton.ImageIndex = 1;
            this.playButton.ImageList = this.imageList4;
            this.playButton.Location = new System.Drawing.Point(129, 0);
            this.playButton.Size = new System.Drawing.Size(31, 24);
            this.playButton.TabIndex = 65;
            // 
            // fastButton
            // 
            this.fastButton.FlatAppearance.BorderSize = 0;
            this.fastButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))) );
            this.fastButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))) );
            this.fastButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fastButton.ImageIndex = 1;
            this.fastButton.ImageList = this.imageList5;
            this.fastButton.Location = new System.Drawing.Point(160, 0);
            this.fastButton.Size = new System.Drawing.Size(46, 24);
            this.fastButton.TabIndex = 66;
            // 
            // IncreaseTimeButton
            // 
            this.IncreaseTimeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.IncreaseTimeButton.FlatAppearance.BorderSize = 0;
            this.IncreaseTimeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))) );
            this.IncreaseTimeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))) );
            this.IncreaseTimeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.IncreaseTimeButton.Image = Resources.Plus16On;
            this.IncreaseTimeButton.Dock = System.Windows.Forms.DockStyle.None;
            this.IncreaseTimeButton.Location = new System.Drawing.Point(150, 0);
            this.IncreaseTimeButton.Margin = new System.Windows.Forms.Padding(0);
            this.IncreaseTimeButton.Size = new System.Drawing.Size(20, 12);
            this.IncreaseTimeButton.TabIndex = 1;
            // 
            // DecreaseTimeButton
            // 
            this.DecreaseTimeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DecreaseTimeButton.FlatAppearance.BorderSize = 0;
            this.DecreaseTimeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))) );
            this.DecreaseTimeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb( ((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))) );
            this.DecreaseTimeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DecreaseTimeButton.Image = Resources.Minus16On;
            this.DecreaseTimeButton.Dock = System.Windows.Forms.DockStyle.None;
            this.DecreaseTimeButton.Location = new System.Drawing.Point(150, 13);
            this.DecreaseTimeButton.Margin = new System.Windows.Forms.Padding(0);
            this.DecreaseTimeButton.Size = new System.Drawing.Size(20, 12);
            this.DecreaseTimeButton.TabIndex = 0;
            // 
            // TimeSpanLabel
            // 
            this.TimeSpanLabel.BackColor = System.Drawing.Color.Transparent;
            this.TimeSpanLabel.Font = new System.Drawing.Font("Calibri", 8.25F);
            this.TimeSpanLabel.ForeColor = System.Drawing.Color.Lime;
            this.TimeSpanLabel.Size = new System.Drawing.Size(150, 25);
            this.TimeSpanLabel.TabIndex = 2;
            this.TimeSpanLabel.Text = "29:02:21.000 29.040s";
            // 
            // TimeSpanPanel
            // 
            this.TimeSpanPanel.AutoSize = true;
            this.TimeSpanPanel.BackColor = System.Drawing.Color.Black;
            this.TimeSpanPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TimeSpanPanel.Location = new System.Drawing.Point(0, 8);
            this.TimeSpanPanel.Size = new System.Drawing.Size(229, 25);
            // 
            // redline
            // 
            redline.BackColor = System.Drawing.Color.Black;
            redline.Dock = System.Windows.Forms.DockStyle.Top;
            redline.Location = new System.Drawing.Point(0, 0);
            redline.Name = "redline";
            redline.Size = new System.Drawing.Size(229, 8);
            redline.TabIndex = 9;
            // 
            // imageList3
            // 
            this.imageList3.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList3.ImageStream" ) ) );
            this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList3.Images.SetKeyName(0, "RewindOff.bmp");
            this.imageList3.Images.SetKeyName(1, "RewindOn.bmp");
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList2.ImageStream" ) ) );
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, "PauseOff.bmp");
            this.imageList2.Images.SetKeyName(1, "PauseOn.bmp");
            // 
            // imageList5
            // 
            this.imageList5.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList5.ImageStream" ) ) );
            this.imageList5.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList5.Images.SetKeyName(0, "FastOff.bmp");
            this.imageList5.Images.SetKeyName(1, "FastOn.bmp");
            // 
            // imageList4
            // 
            this.imageList4.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList4.ImageStream" ) ) );
            this.imageList4.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList4.Images.SetKeyName(0, "PlayOff.bmp");
            this.imageList4.Images.SetKeyName(1, "PlayOn.bmp");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "imageList1.ImageStream" ) ) );
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Lightening24off.bmp");
            this.imageList1.Images.SetKeyName(1, "Lightening24on.bmp");
            // 
            // itsWaterfallPlaybackView
            // 
            this.itsWaterfallPlaybackView.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.itsWaterfallPlaybackView.BackColor = System.Drawing.Color.Black;
            this.itsWaterfallPlaybackView.Cursor = System.Windows.Forms.Cursors.Default;
            this.itsWaterfallPlaybackView.DisplayInspectorFlag = false;
            this.itsWaterfallPlaybackView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itsWaterfallPlaybackView.Font = new System.Drawing.Font( "Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
            this.itsWaterfallPlaybackView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(10)))), ((int)(((byte)(10)))));
            this.itsWaterfallPlaybackView.Location = new System.Drawing.Point(0, 60);
            this.itsWaterfallPlaybackView.Margin = new System.Windows.Forms.Padding(0);
            this.itsWaterfallPlaybackView.Name = "visualizationView";
            this.itsWaterfallPlaybackView.Padding = new System.Windows.Forms.Padding(5, 5, 10, 0);
            this.itsWaterfallPlaybackView.Size = new System.Drawing.Size(229, 447);
            this.itsWaterfallPlaybackView.TabIndex = 3;
            // 
            // pnlcontrols
            //
            this.pnlcontrols.AutoSize = true;
            this.pnlcontrols.BackColor = System.Drawing.Color.Black;
            this.pnlcontrols.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlcontrols.Controls.Add( this.rewindButton );
            this.pnlcontrols.Controls.Add( this.pauseButton );
            this.pnlcontrols.Controls.Add( this.fastButton );
            this.pnlcontrols.Controls.Add( this.playButton );
            this.pnlcontrols.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlcontrols.Location = new System.Drawing.Point(0, 33);
            this.pnlcontrols.Name = "pnlControl";
            this.pnlcontrols.Size = new System.Drawing.Size(229, 27);
            this.pnlcontrols.TabIndex = 2;
            // 
            // topRight
            //
            this.topRight.Controls.Add( this.TimeSpanPanel );
            this.topRight.Controls.Add( redline );
            this.topRight.Controls.Add(this.pnlcontrols);
            this.topRight.Dock = System.Windows.Forms.DockStyle.Top;
            this.topRight.Location = new System.Drawing.Point(0, 0);
            this.topRight.Name = "topRight";
            this.topRight.Size = new System.Drawing.Size(229, 60);
            this.topRight.TabIndex = 6;
            this.topRight.Controls.SetChildIndex(this.pnlcontrols, 0);
            this.topRight.Controls.SetChildIndex(redline, 0);
            this.topRight.Controls.SetChildIndex(this.TimeSpanPanel, 0);
            // 
            // PlaybackUserControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 125 ) ) ) ), ( (int)( ( (byte)( 125 ) ) ) ), ( (int)( ( (byte)( 125 ) ) ) ) );
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add( this.itsWaterfallPlaybackView );
            this.Controls.Add(this.topRight);
            this.Name = "PlaybackUserControl";
            this.Size = new System.Drawing.Size(229, 507);
            this.TimeSpanPanel.ResumeLayout( false );
            this.pnlcontrols.ResumeLayout( false );
            this.topRight.ResumeLayout( false );
            this.topRight.PerformLayout();
            this.ResumeLayout( false );

        }

        #endregion

        #region private properties

        private Logger ItsLogger
        {
            get { return itsLogger; }
            set { itsLogger = value; }
        }

        #endregion

        #region private fields

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel pnlcontrols;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList2;
        private System.Windows.Forms.ImageList imageList3;
        private System.Windows.Forms.ImageList imageList4;
        private System.Windows.Forms.ImageList imageList5;
        private System.Windows.Forms.Panel topRight;
        private WaterfallPlaybackView itsWaterfallPlaybackView;
        private Logger itsLogger;

        #endregion

        /// <summary>
        /// Invalidate this control on the thread that owns it.
        /// </summary>
        public void InvalidateOnUiThread( bool validateChildren )
        {
            ISynchronizeInvoke synch = this;
            try
            {
                // From a worker thread this re-enters the method through Invoke on the owning
                // thread, where InvokeRequired is false and Invalidate runs.
                if( synch.InvokeRequired )
                {
                    synch.Invoke( new InvalidateOnUiThreadHandler( InvalidateOnUiThread ), new Object[] { validateChildren } );
                }
                else
                {
                    this.Invalidate( validateChildren );
                }
            }
            catch( ObjectDisposedException e )
            {
                // Marshalling failures on a disposed control are logged rather than thrown to the
                // caller.
                itsLogger.Info( e.Message );
            }
            catch( InvalidOperationException e )
            {
                itsLogger.Info( e.Message );
            }
        }

        #region private methods

        private void SetupForColorScheme()
        {
            this.TimeSpanLabel.ForeColor = ColorSchemes.Instance.ItsDisplayScheme.LabelForeColor;
            this.IncreaseTimeButton.Enabled = this.DecreaseTimeButton.Enabled = true;
        }

        #endregion

        /// <summary>
        /// Matches InvalidateOnUiThread's signature so Invoke can call it back.
        /// </summary>
        private delegate void InvalidateOnUiThreadHandler( bool validateChildren );
    }
}
