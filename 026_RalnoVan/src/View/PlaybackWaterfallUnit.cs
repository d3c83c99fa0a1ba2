/*
 * Hosts a playback waterfall view together with the play, pause, rewind and fast-forward buttons
 * and a time-span readout with Auto mode and plus/minus controls. Assigning a WaterfallController
 * hands it the view and subscribes this control to the DataWindow time-span event and the
 * DataPlayer command event. Time-span changes may arrive on any thread and are marshalled onto the
 * UI thread before the label, checkbox and view are refreshed. Each button-state override also
 * recolours the data-window outline. Disposal unsubscribes, disposes the view and saves the
 * application settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using log4net;
using RalnoVan.Controller;
using RalnoVan.Model;
using RalnoVan.Properties;
using RalnoVan.Model.Wifi;
using RalnoVan.Model.TimeWindow;

namespace RalnoVan.View
{
    using Settings = RalnoVan.Properties.Settings;
    public sealed partial class PlaybackWaterfallUnit : PlaybackControl
    {
        /// <summary>
        /// Backing field for the log property; it stays null until the first log call.
        /// </summary>
        private static ILog M_log;
        private WaterfallController myWaterfallController;

        public PlaybackWaterfallUnit()
        {
            InitializeComponent();
            Initialize();

            TimeSpanLabel.ForeColor = ColorSchemes.Instance.MyDisplayScheme.LabelForeColor;
            autoTimeSpanCheckBox.ForeColor = ColorSchemes.Instance.MyDisplayScheme.LabelForeColor;
        }

        private static ILog log
        {
            get
            {
                if(M_log == null)
                {
                    // The first log call loads log4net's XML configuration before creating the
                    // logger.
                    log4net.Config.XmlConfigurator.Configure();
                    M_log = LogManager.GetLogger("PlaybackWaterfallUnit");
                }
                return M_log;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public WaterfallController MyWaterfallController
        {
            get
            {
                return myWaterfallController;
            }
            set
            {
                // Replacing one controller with another first detaches the handlers and clears the
                // view, so the view carries no data from the old controller and the handlers are
                // not added twice.
                if(value != null)
                {
                    if(myWaterfallController != null)
                    {
                        RemoveWFCEventHandlers();
                        myWaterfallView.ClearView();
                    }
                    myWaterfallController = value;
                    MyWaterfallController.MyPlaybackWaterfallView = myWaterfallView;
                    AddWFCEventHandlers();
                }
                else
                {
                    // Clearing the controller removes the handlers, empties the view and takes it
                    // back from the old controller, so that controller no longer draws into it.
                    RemoveWFCEventHandlers();
                    if(myWaterfallController != null)
                    {
                        myWaterfallView.ClearView();
                        myWaterfallController.MyPlaybackWaterfallView = null;
                    }
                    myWaterfallController = value;
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Unsubscribes, disposes the view and saves Settings.Default, then base.Dispose calls
        /// Dispose(bool) below, which removes the handlers a second time.
        /// </summary>
        public void Dispose()
        {
            RemoveWFCEventHandlers();

            if(myWaterfallView != null)
                myWaterfallView.Dispose();

            Settings.Default.Save();
            base.Dispose();
        }
        #endregion


        #region Event Handlers
        public delegate void TimeSpanAlteredHandler(object sender, EventArgs e);

        public void DataWindow_TimeSpanAlteredEvent(object sender, EventArgs e)
        {
            // When called off the UI thread, Invoke runs this same method again on the UI thread.
            // If the control has already been disposed, the ObjectDisposedException is logged as a
            // warning instead of being thrown to the caller.
            if(this.InvokeRequired)
            {
                try
                {
                    this.Invoke(new TimeSpanAlteredHandler(DataWindow_TimeSpanAlteredEvent), new object[] { sender, e });
                }
                catch(ObjectDisposedException ode)
                {
                    log.Warn(ode.ToString());
                }
            }
            else
            {
                // The label shows the DataWindow singleton's current span, and the checkbox is
                // re-read from the saved AutoMode setting.
                TimeSpanLabel.Text = RalnoVan.Model.ApplicationUtilities.FormattedTimeSpanString(DataWindow.Instance.MyTimeSpan);
                autoTimeSpanCheckBox.Checked = Settings.Default.AutoMode;
                myWaterfallView.Invalidate();
            }
        }

        #endregion

        #region Methods
        public void Initialize()
        {
            // Called from the constructor after InitializeComponent, because it sets controls that
            // the designer code creates.
            myWaterfallView.ScaleToCurrentData = true;

            myWaterfallView.XAxisStyle = XAxisStylesEnum.None;

            autoTimeSpanCheckBox.Checked = Settings.Default.AutoMode;
            // In Auto mode the manual plus/minus buttons are disabled.
            IncreaseTimeButton.Enabled = DecreaseTimeButton.Enabled = !Settings.Default.AutoMode;
            // In Auto mode the label starts at 10 seconds; otherwise it shows the saved TimeSpan
            // setting.
            TimeSpanLabel.Text = RalnoVan.Model.ApplicationUtilities.FormattedTimeSpanString(autoTimeSpanCheckBox.Checked ? TimeSpan.FromSeconds(10) : Settings.Default.TimeSpan);
        }

        protected override void SetButtonState_FastForward()
        {
            base.SetButtonState_FastForward();
            myWaterfallView.DataWindowOutlineColor = Color.LimeGreen;
        }

        protected override void SetButtonState_Pause()
        {
            base.SetButtonState_Pause();
            // Pause draws the outline yellow and repaints at once; the other three states set it
            // back to LimeGreen.
            myWaterfallView.DataWindowOutlineColor = Color.FromArgb(200, 200, 00);
            myWaterfallView.Invalidate();
        }

        protected override void SetButtonState_Play()
        {
            base.SetButtonState_Play();
            myWaterfallView.DataWindowOutlineColor = Color.LimeGreen;
        }

        protected override void SetButtonState_Rewind()
        {
            base.SetButtonState_Rewind();
            myWaterfallView.DataWindowOutlineColor = Color.LimeGreen;
        }

        void AddWFCEventHandlers()
        {
            DataWindow.Instance.TimeSpanAlteredEvent.MyEvent += DataWindow_TimeSpanAlteredEvent;

            DataPlayer.Instance.CommandChangedEvent.MyEvent += DataPlayer_CommandChangedEvent;
        }

        void RemoveWFCEventHandlers()
        {
            try
            {
                DataWindow.Instance.TimeSpanAlteredEvent.MyEvent -= DataWindow_TimeSpanAlteredEvent;

                DataPlayer.Instance.CommandChangedEvent.MyEvent -= DataPlayer_CommandChangedEvent;
            }
            catch(TypeInitializationException tie)
            {
                log.Warn(tie.Message);
            }
        }
        #endregion

        #region Form Stuff
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed only on explicit disposal, not when the finaliser runs.
            if(disposing)
                RemoveWFCEventHandlers();
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
