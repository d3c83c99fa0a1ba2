/*
 * Hosts an HtmlControl as a named, non-reportable view and passes its recording-link clicks on to
 * its own subscribers. The full constructor chains to the plain one, points the control at a local
 * file, hooks the link event, stores the display name and report type, and then navigates to a
 * blank page. RefreshHTML later loads the address it is given. Dispose unhooks the link handler
 * before the base view is released.
 */
namespace RalnoVan.View
{
    #region

    using RalnoVan.Diagnostics;
    using RalnoVan.HTML;
    using RalnoVan.Model;
    using RecordingLinkEventArgs = RalnoVan.Html.RecordingLinkEventArgs;
    using System.ComponentModel;
    using System.Windows.Forms;

    #endregion

    public sealed class HtmlUnit : ChanalyzerBaseView
    {
        #region Fields

        /// <summary>The displayed name.</summary>
        private readonly string displayedName;

        /// <summary>The components.</summary>
        private IContainer components;

        /// <summary>The my html control.</summary>
        private HtmlControl myHtmlControl;

        /// <summary>The my report type.</summary>
        private ReportType myReportType;

        /// <summary>The recording link click event.</summary>
        public RegisteredEventHandler<RecordingLinkEventArgs> RecordingLinkClickEvent = new RegisteredEventHandler<RecordingLinkEventArgs>();

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="HtmlUnit" /> class.</summary>
        public HtmlUnit()
        {
            // The designer setup must come first, because it creates the control and sets a
            // placeholder analytics medium that the next line replaces with the application name.
            this.InitializeComponent();
            this.myHtmlControl.AnalyticsMedium = ApplicationUtilities.ApplicationName;
        }

        /// <summary>Initializes a new instance of the <see cref="HtmlUnit" /> class.</summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="displayedName">Name of the displayed.</param>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="analyticsSrc">The analytics src.</param>
        public HtmlUnit(string fileName, string displayedName, ReportType reportType, string analyticsSrc)
            : this()
        {
            // These settings land after the chained constructor, so they override the designer
            // values for file name and analytics source.
            this.myHtmlControl.LocalFileName = fileName;
            this.myHtmlControl.RecordingLinkClickedEvent.MyEvent += this.OnRecordingLinkClicked;
            // The readonly display name is set only here; a view built with the plain constructor
            // reports a null DisplayedName.
            this.displayedName = displayedName;
            this.CurrentReportType = reportType;
            this.myHtmlControl.AnalyticsSource = analyticsSrc;
            // The control starts on a blank page, and content appears once RefreshHTML is called
            // with a real address.
            this.myHtmlControl.Navigate("about:blank");
            this.myHtmlControl.ScriptErrorsSuppressed = true;
        }

        #endregion

        #region Properties

        /// <summary>Gets DisplayedName.</summary>
        public override string DisplayedName
        {
            get
            {
                return this.displayedName;
            }
        }

        /// <summary>Gets or sets CurrentReportType.</summary>
        private ReportType CurrentReportType
        {
            get
            {
                return this.myReportType;
            }

            set
            {
                this.myReportType = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>The is reportable.</summary>
        /// <returns>The System.Boolean.</returns>
        public override bool IsReportable()
        {
            return false;
        }

        /// <summary>The my report type.</summary>
        /// <returns>The RalnoVan.WiFi.Analyzer.ReportType.</returns>
        public override ReportType MyReportType()
        {
            // Returns the type passed to the full constructor, or the enum's default when the
            // plain constructor was used.
            return this.CurrentReportType;
        }

        /// <summary>The refresh html.</summary>
        /// <param name="s">The s.</param>
        public void RefreshHTML(string s)
        {
            this.myHtmlControl.Refresh();
            this.myHtmlControl.Navigate(s);
        }

        #endregion

        #region Methods

        /// <summary>The html control_ recording link clicked.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnRecordingLinkClicked(object sender, RecordingLinkEventArgs e)
        {
            // The same args are forwarded with this view as sender, so subscribers never see the
            // inner control.
            this.RecordingLinkClickEvent.Raise(this, e);
        }

        /// <summary>The dispose.</summary>
        /// <param name="disposing">The disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            // The link handler is removed on every call, whether or not disposing is true, so the
            // control no longer holds a reference to this view's handler.
            this.myHtmlControl.RecordingLinkClickedEvent.MyEvent -= this.OnRecordingLinkClicked;
            base.Dispose(disposing);
        }

        /// <summary>The initialize component.</summary>
        private void InitializeComponent()
        {
            this.myHtmlControl = new HtmlControl();
            this.SuspendLayout();

            // myHtmlControl
            this.myHtmlControl.AnalyticsMedium = "ReportColorScheme";
            this.myHtmlControl.AnalyticsSource = "HTMLView";
            this.myHtmlControl.Dock = DockStyle.Fill;
            this.myHtmlControl.IsWebBrowserContextMenuEnabled = false;
            this.myHtmlControl.LocalFileName = "ChanalyzerHelp";
            this.myHtmlControl.Location = new System.Drawing.Point(0, 0);
            this.myHtmlControl.MinimumSize = new System.Drawing.Size(20, 20);
            this.myHtmlControl.Name = "myHtmlControl";
            this.myHtmlControl.OpenWebLinks = false;
            this.myHtmlControl.Size = new System.Drawing.Size(797, 370);
            this.myHtmlControl.TabIndex = 0;
            this.myHtmlControl.Url = new System.Uri("about:blank", System.UriKind.Absolute);

            // HtmlUnit
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.myHtmlControl);
            this.Name = "HTMLView";
            this.Size = new System.Drawing.Size(797, 370);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
