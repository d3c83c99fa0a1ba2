namespace RalnoVan.View
{
    #region

    using RalnoVan.Controller;
    using RalnoVan.Diagnostics;
    using RalnoVan.Model.TimeWindow;
    using RalnoVan.Model.Wifi;
    using RalnoVan.WiSpy;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    #endregion

    public class DeviceFinderUnit : ChanalyzerBaseView
    {
        #region Fields

        /// <summary>The components.</summary>
        private System.ComponentModel.IContainer components;

        /// <summary>The my controller.</summary>
        private DeviceFinderController myController;

        /// <summary>The my graph.</summary>
        private TimeCourseGraph myGraph;
        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="DeviceFinderUnit" /> class.</summary>
        public DeviceFinderUnit()
        {
            this.InitializeComponent();
        }

        /// <summary>Initializes a new instance of the <see cref="DeviceFinderUnit" /> class.</summary>
        /// <param name="controller">The controller.</param>
        public DeviceFinderUnit(DeviceFinderController controller) : this()
        {
            this.MyController = controller;
        }

        #endregion

        #region Properties

        /// <summary>Gets a value indicating whether AddToCollection.</summary>
        public override bool AddToCollection
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets DisplayedName.</summary>
        public override string DisplayedName
        {
            get
            {
                return "Device Finder";
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsNull.
        /// </summary>
        public virtual bool IsNull
        {
            get
            {
                return false;
            }
        }

        /// <summary>Gets or sets MyController.</summary>
        private DeviceFinderController MyController
        {
            get
            {
                return this.myController;
            }

            set
            {
                this.myController = value;
            }
        }

        /// <summary>Gets or sets MyGraph.</summary>
        private TimeCourseGraph MyGraph
        {
            get
            {
                return this.myGraph;
            }

            set
            {
                this.myGraph = value;
            }
        }
        #endregion

        #region Public Methods and Operators

        /// <summary>The clear.</summary>
        public void Clear()
        {
            this.MyGraph.ClearLinePoints();
            this.MyGraph.ClearMaxAndMinMagnitudes();
        }

        /// <summary>The close.</summary>
        public void Close()
        {
            if (this.MyGraph != null)
            {
                this.MyGraph.Dispose();
            }
        }

        /// <summary>The get report image.</summary>
        /// <param name="xAxisVisible">A value indicating whether x axis visible.</param>
        /// <param name="scheme">The scheme.</param>
        /// <param name="w">The w.</param>
        /// <param name="h">The h.</param>
        /// <returns>The System.Drawing.Image.</returns>
        public override Image GetReportImage(bool xAxisVisible, ColorScheme scheme, int w, int h)
        {
            return this.MyGraph.GetReportImage(scheme, w, h);
        }

        /// <summary>The initialize.</summary>
        public void Initialize()
        {
            this.MyGraph.AutoExpand = true;
            this.MyGraph.ClearMaxAndMinMagnitudes();
            this.MyGraph.MyTimeSpan = DataWindow.Instance.MyTimeSpan;
            this.MyGraph.ClearLines();
            this.MyGraph.AddLine(0, Color.Red, "PeakPower");
            this.MyGraph[0].MyVisibleFlag = true;
        }

        /// <summary>The is reportable.</summary>
        /// <returns>The System.Boolean.</returns>
        public override bool IsReportable()
        {
            return true;
        }

        /// <summary>The start.</summary>
        public void Start()
        {
            this.Stop();
            if (this.MyController != null)
            {
                this.MyController.Start();
            }
        }

        /// <summary>The stop.</summary>
        public void Stop()
        {
            this.Clear();
            if (this.MyController != null)
            {
                this.MyController.Stop();
            }
        }

        /// <summary>The update graph.</summary>
        /// <param name="data">The data.</param>
        /// <param name="time">The time.</param>
        public virtual void UpdateGraph(int data, DateTime time)
        {
            float amp = IncomingSweepCollection.Instance.MyDeviceModel.MyRssiToAmpLookupTable[data];
            this.MyGraph[0].AddPoint(amp, time);
            this.MyGraph.Invalidate();
        }

        /// <summary>The update time span.</summary>
        public virtual void UpdateTimeSpan()
        {
            this.MyGraph.MyTimeSpan = DataWindow.Instance.MyTimeSpan;
        }

        #endregion

        #region Methods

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

            base.Dispose(disposing);
        }

        #endregion

        #region

        /// <summary>The initialize component.</summary>
        private void InitializeComponent()
        {
            this.myGraph = new TimeCourseGraph();

            this.SuspendLayout();

            // myGraph
            this.myGraph.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(10)))), ((int)(((byte)(10)))));
            this.myGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myGraph.Location = new System.Drawing.Point(0, 0);
            this.myGraph.MyHeadTime = new System.DateTime(1975, 6, 14, 4, 47, 36, 0);
            this.myGraph.MyHighQualityFlag = false;
            this.myGraph.MyLineWidth = ((uint)(2u));
            this.myGraph.MyMaxMagnitude = ((float)(-85F));
            this.myGraph.MyMinMagnitude = ((float)(-115F));
            this.myGraph.MySelectedWidth = ((uint)(0u));
            this.myGraph.MyShowLabelsFlag = true;
            this.myGraph.MyShowMinuteLinesFlag = true;
            this.myGraph.MyTimeSpan = System.TimeSpan.Parse("00:10:00");
            this.myGraph.MyUnitLabel = "dBm";
            this.myGraph.Name = "myGraph1";
            this.myGraph.Padding = new System.Windows.Forms.Padding(4, 12, 12, 4);
            this.myGraph.Size = new System.Drawing.Size(832, 202);
            this.myGraph.TabIndex = 0;

            // DeviceFinderUnit
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.myGraph);
            this.Name = "DeviceFinderUnit";
            this.Size = new System.Drawing.Size(832, 202);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
