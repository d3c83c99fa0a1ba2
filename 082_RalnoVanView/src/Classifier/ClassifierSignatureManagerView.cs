/*
 * Hosts a scrollable panel of classifier signature blocks above a hidden master-sensitivity
 * slider. Callers queue blocks with AddBlocks and AddFixedClassifier. They then call Rebuild,
 * which puts both lists into the panel sorted by Name; queued blocks are not shown until Rebuild
 * runs. UpdateBlock, RebindThresholds and ClearClassifiers work on whatever the panel holds at
 * that moment, not on the lists. Moving the slider writes a scaled value into the shared Settings
 * and raises MasterSliderValueChangedEvent with the raw tick.
 */
using RalnoVan.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalnoVan.View.Classifier
{
    public class ClassifierSignatureManagerView : UserControl
    {
        #region Fields
        private System.ComponentModel.IContainer components = null;
        private Panel MasterSliderSubPanel;
        private FlowLayoutPanel SignaturesPanel;
        private Label masterSliderLabel;
        private TrackBar masterSlider;
        private Label lowLabel;
        private Label highLabel;
        /// <summary>
        /// Holds the blocks that ClearClassifiers discards; fixed blocks live in the other list and
        /// survive it.
        /// </summary>
        private List<UserControl> signatureBlockList;
        private List<UserControl> fixedSignatureBlockList;
        #endregion

        #region Constructors
        public ClassifierSignatureManagerView()
        {
            InitializeComponent();
            Initialize();
        }
        #endregion

        #region Properties
        private List<UserControl> itsSignatureBlockList
        {
            get { return signatureBlockList; }
            set { signatureBlockList = value; }
        }
        private List<UserControl> itsFixedSignatureBlockList
        {
            get { return fixedSignatureBlockList; }
            set { fixedSignatureBlockList = value; }
        }
        /// <summary>
        /// Assigning a value that differs from the current one fires ValueChanged, so setting this
        /// also updates Settings and raises MasterSliderValueChangedEvent; a value outside the
        /// slider range of 1 to 5 makes TrackBar throw.
        /// </summary>
        public int ItsMasterSliderDefaultValue { set { masterSlider.Value = value; } }
        #endregion

        #region Properties: Windows Form Members
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.Style &= ~(int)0x02000000; // Turn off WS_CLIPCHILDREN
                return cp;
            }
        }
        #endregion

        #region Windows Form Designer generated code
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
            MasterSliderSubPanel = new Panel();
            highLabel = new Label();
            lowLabel = new Label();
            masterSlider = new TrackBar();
            masterSliderLabel = new Label();
            SignaturesPanel = new FlowLayoutPanel();
            MasterSliderSubPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)masterSlider).BeginInit();
            this.SuspendLayout();
            // 
            // MasterSliderSubPanel
            // 
            MasterSliderSubPanel.BackColor = System.Drawing.Color.FromArgb(15, 15, 15);
            MasterSliderSubPanel.Controls.Add(highLabel);
            MasterSliderSubPanel.Controls.Add(lowLabel);
            MasterSliderSubPanel.Controls.Add(masterSlider);
            MasterSliderSubPanel.Controls.Add(masterSliderLabel);
            MasterSliderSubPanel.Dock = DockStyle.Top;
            MasterSliderSubPanel.Location = new System.Drawing.Point(2, 2);
            MasterSliderSubPanel.Name = "MasterSliderSubPanel";
            MasterSliderSubPanel.Size = new System.Drawing.Size(792, 37);
            MasterSliderSubPanel.TabIndex = 0;
            // 
            // highLabel
            // 
            highLabel.AutoSize = true;
            highLabel.ForeColor = System.Drawing.Color.White;
            highLabel.Location = new System.Drawing.Point(387, 9);
            highLabel.Name = "highLabel";
            highLabel.Size = new System.Drawing.Size(29, 13);
            highLabel.TabIndex = 3;
            highLabel.Text = "High";
            // 
            // lowLabel
            // 
            lowLabel.AutoSize = true;
            lowLabel.ForeColor = System.Drawing.Color.White;
            lowLabel.Location = new System.Drawing.Point(174, 9);
            lowLabel.Name = "lowLabel";
            lowLabel.Size = new System.Drawing.Size(27, 13);
            lowLabel.TabIndex = 2;
            lowLabel.Text = "Low";
            // 
            // masterSlider
            // 
            masterSlider.LargeChange = 1;
            masterSlider.Location = new System.Drawing.Point(207, 3);
            masterSlider.Maximum = 5;
            masterSlider.Minimum = 1;
            masterSlider.Name = "masterSlider";
            masterSlider.Size = new System.Drawing.Size(174, 45);
            masterSlider.TabIndex = 1;
            masterSlider.Value = 3;
            masterSlider.ValueChanged += new EventHandler(MasterSliderValueChanged);
            // 
            // masterSliderLabel
            // 
            masterSliderLabel.AutoSize = true;
            masterSliderLabel.ForeColor = System.Drawing.Color.White;
            masterSliderLabel.Location = new System.Drawing.Point(10, 9);
            masterSliderLabel.Name = "masterSliderLabel";
            masterSliderLabel.Size = new System.Drawing.Size(146, 13);
            masterSliderLabel.TabIndex = 0;
            masterSliderLabel.Text = "Master Classifier Sensitivity:";
            // 
            // SignaturesPanel
            // 
            SignaturesPanel.AutoScroll = true;
            SignaturesPanel.Dock = DockStyle.Fill;
            SignaturesPanel.Location = new System.Drawing.Point(2, 39);
            SignaturesPanel.Margin = new Padding(2);
            SignaturesPanel.Name = "SignaturesPanel";
            SignaturesPanel.Padding = new Padding(2);
            SignaturesPanel.Size = new System.Drawing.Size(792, 170);
            SignaturesPanel.TabIndex = 0;
            SignaturesPanel.MouseEnter += new EventHandler(HandleMouseEnter);
            // 
            // ClassifierSignatureManagerView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(SignaturesPanel);
            this.Controls.Add(MasterSliderSubPanel);
            this.DoubleBuffered = true;
            this.Name = "ClassifierSignatureManagerView";
            this.Padding = new Padding(2);
            this.Size = new System.Drawing.Size(796, 211);
            MasterSliderSubPanel.ResumeLayout(false);
            MasterSliderSubPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)masterSlider).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            Name = "ClassifierSignatureManagerView";
            fixedSignatureBlockList = new List<UserControl>();
            itsSignatureBlockList = new List<UserControl>();
            // The slider strip starts hidden, so the signatures panel fills the control.
            MasterSliderSubPanel.Visible = false;
        }
        #endregion

        #region Public Methods
        public void AddBlocks(UserControl[] blocks)
        {
            // Blocks are only recorded here; they appear after the next Rebuild.
            itsSignatureBlockList.AddRange(blocks);
        }
        public void AddFixedClassifier(UserControl control)
        {
            itsFixedSignatureBlockList.Add(control);
        }
        public IEnumerable<ClassifierSignatureBlock> ClearClassifiers()
        {
            // Copying before Clear keeps references to the removed blocks so the caller receives
            // them; an empty panel yields an empty array.
            ClassifierSignatureBlock[] classifierBlocks = new ClassifierSignatureBlock[SignaturesPanel.Controls.Count];
            SignaturesPanel.Controls.CopyTo(classifierBlocks, 0);
            SignaturesPanel.Controls.Clear();

            // Only the non-fixed list is emptied, so fixed classifiers reappear on the next
            // Rebuild.
            itsSignatureBlockList.Clear();
            return classifierBlocks;
        }
        public void Rebuild()
        {
            // Suspending layout lets the panel arrange all re-added blocks in one pass instead of
            // once per control.
            this.SuspendLayout();

            // Clear removes controls without disposing them, so the same block instances can be
            // added back below.
            SignaturesPanel.Controls.Clear();

            List<UserControl> classifiers = new List<UserControl>();
            classifiers.AddRange(itsSignatureBlockList);
            classifiers.AddRange(itsFixedSignatureBlockList);
            // Fixed and non-fixed blocks are interleaved by Name; OrderBy is stable, so two blocks
            // with the same Name keep list order, non-fixed first.
            SignaturesPanel.Controls.AddRange(classifiers.OrderBy(c => c.Name).ToArray());

            this.ResumeLayout();
        }
        public void RemoveBlock(UserControl block)
        {
            // Only the panel loses the block; if a list still holds it, the next Rebuild adds it
            // back.
            SignaturesPanel.Controls.Remove(block);
        }
        /// <summary>
        /// Toggles the selection state of the signature block with the given key and deselects all others.
        /// </summary>
        /// <param name="key">Classifier key</param>
        public ClassifierSignatureBlock UpdateBlock(int key)
        {
            ClassifierSignatureBlock block = null;

            foreach (ClassifierSignatureBlock ucBlock in SignaturesPanel.Controls)
            {
                if (ucBlock.ItsClassifierKey.Equals(key))
                {
                    ucBlock.ItsSelectedFlag = !ucBlock.ItsSelectedFlag;
                    // The Fixed3D border marks selection; a second call with the same key toggles
                    // it off and still returns that block, and a key no block has deselects all
                    // and returns null.
                    ucBlock.BorderStyle = ucBlock.ItsSelectedFlag ? BorderStyle.Fixed3D : BorderStyle.None;
                    block = ucBlock;
                }
                else
                {
                    ucBlock.ItsSelectedFlag = false;
                    ucBlock.BorderStyle = BorderStyle.None;
                }
            }

            return block;
        }
        #endregion

        #region Event Handlers: User Control

        public readonly Diagnostics.RegisteredEventHandler<MasterSliderValueEventArgs> MasterSliderValueChangedEvent = new Diagnostics.RegisteredEventHandler<MasterSliderValueEventArgs>();
        private void MasterSliderValueChanged(object sender, EventArgs e)
        {
            TrackBar tb = (TrackBar)sender;
            // Maps ticks 1 to 5 onto 0.5 to 1.5 in steps of 0.25: tick 1 gives 1/4 + 0.25 = 0.5,
            // the default tick 3 gives 1.0, and tick 5 gives 1.5.
            Settings.Settings.MasterSliderValue = ((float)tb.Value / 4f) + (0.25f);
            // Listeners receive the raw tick, not the scaled value stored in Settings.
            MasterSliderValueChangedEvent.Raise(this, new MasterSliderValueEventArgs(tb.Value));
        }
        private void HandleMouseEnter(object sender, EventArgs e)
        {
            // Focus moves only while the owning form already has focus, so hovering never pulls
            // focus away from another window.
            if (ParentForm != null && ParentForm.ContainsFocus) 
                SignaturesPanel.Focus();
        }
        public void RebindThresholds()
        {
            foreach (ClassifierSignatureBlock ucBlock in SignaturesPanel.Controls)
            {
                ucBlock.BindThreshold();
            }
        }

        #endregion

    }
    /// <summary>
    /// Carries the slider's raw tick value (1 to 5) as a float.
    /// </summary>
    public class MasterSliderValueEventArgs : EventArgs
    {
        public MasterSliderValueEventArgs(float value)
        {
            ItsMasterValue = value;
        }
        #region Properties
        float itsMasterValue;
        public float ItsMasterValue
        {
            get { return itsMasterValue; }
            private set { itsMasterValue = value; }
        }
        #endregion
    }
}
