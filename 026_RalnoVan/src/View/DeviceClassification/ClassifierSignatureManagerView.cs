/*
 * Shows classifier signatures as a sorted panel of blocks and relays what the user does on them.
 * BuildClassifierBlocks replaces the whole panel: it unhooks handlers from the old blocks, creates
 * one block per signature, flags each one in band or not, and adds them ordered by name. Each
 * block's delete, selection and edit events come back to private handlers, which update the panel
 * and re-raise the matching public event with this view as sender. A selection click leaves at
 * most one block bordered, and clicking the bordered block again clears it.
 */
namespace RalnoVan.View.DeviceClassification
{
    #region

    using RalnoVan.Controller.DeviceClassification;
    using RalnoVan.Diagnostics;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    #endregion

    public sealed class ClassifierSignatureManagerView : ChanalyzerBaseView
    {
        #region Fields

        /// <summary>The components.</summary>
        private IContainer components;

        /// <summary>The panel auto submit.</summary>
        private Panel panelAutoSubmit;

        /// <summary>The lbl explanation.</summary>
        private Label lblExplanation;

        /// <summary>The my flow layout.</summary>
        private FlowLayoutPanel myFlowLayout;

        /// <summary>The classifier deleted event.</summary>
        public RegisteredEventHandler<ClassifierSignatureUpdatedEventArgs> ClassifierDeletedEvent = new RegisteredEventHandler<ClassifierSignatureUpdatedEventArgs>();

        /// <summary>The classifier selected state changed event.</summary>
        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> ClassifierSelectedStateChangedEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();

        /// <summary>The edit classifier event.</summary>
        public RegisteredEventHandler<ClassifierSignatureChangedEventArgs> EditClassifierEvent = new RegisteredEventHandler<ClassifierSignatureChangedEventArgs>();

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="ClassifierSignatureManagerView" /> class.</summary>
        public ClassifierSignatureManagerView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>Gets DisplayedName.</summary>
        public override string DisplayedName
        {
            get
            {
                return "Classifier Signature Manager";
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>The dispose.</summary>
        public void Dispose()
        {
            // Unhooking first stops the blocks from calling back into this view after it is torn
            // down.
            this.UnsubscribeFromBlockEvents();
            base.Dispose();
        }

        /// <summary>The build classifier blocks.</summary>
        /// <param name="myClassifierList">My classifier list.</param>
        /// <param name="minFreqMhz">The min freq mhz.</param>
        /// <param name="maxFreqMhz">The max freq mhz.</param>
        public void BuildClassifierBlocks(IEnumerable<ClassifierSignature> myClassifierList, float minFreqMhz, float maxFreqMhz)
        {
            // A null list returns before anything is cleared, so the blocks already shown stay in
            // place.
            if (myClassifierList == null)
            {
                return;
            }

            var blocksInBand = new System.Collections.Generic.SortedList<Tuple<string, int>, ClassifierSignatureBlock>();

            // Layout is suspended until every block is added, so the panel lays out once instead
            // of after each control.
            this.SuspendLayout();

            // Old blocks are unhooked before the panel drops them, otherwise their events would
            // still reach these handlers.
            this.UnsubscribeFromBlockEvents();

            this.myFlowLayout.Controls.Clear();

            foreach (var signature in myClassifierList)
            {
                var block = new ClassifierSignatureBlock(signature);
                block.ClassifierDeletedEvent.MyEvent += this.OnClassifierDeleted;
                block.ClassifierSelectedStateChangedEvent.MyEvent += this.OnClassifierSelectedStateChanged;
                block.EditClassifierEvent.MyEvent += this.OnEditClassifierSignature;

                // A block starts with the raised border when its signature is already marked
                // selected; nothing here clears the borders of other blocks.
                if (block.MyClassifierSignature.IsSelected)
                {
                    block.BorderStyle = BorderStyle.Fixed3D;
                }

                // A signature counts as in band when any of its center frequencies lies in the
                // closed range. With a range of 2400 to 2500 and centers of 2300 and 2412, the
                // scan gives true on 2412 and stops. An empty frequency array leaves the flag
                // false.
                block.ClassifierIsInBand = false;
                foreach (float centerFreq in signature.MyCenterFreqArray)
                {
                    if (centerFreq >= minFreqMhz && centerFreq <= maxFreqMhz)
                    {
                        block.ClassifierIsInBand = true;
                        break;
                    }
                }

                // SortedList.Add throws on a duplicate key, so the running count is paired with
                // the name to keep keys unique when names repeat. For example, two signatures named
                // "Oven" at positions 0 and 2 get ("Oven", 0) and ("Oven", 2). The order follows
                // the name, then the count.
                blocksInBand.Add(Tuple.Create(block.MyClassifierSignature.MyName, blocksInBand.Count), block);
            }

            // The sorted list yields its values in key order, so the blocks appear alphabetically
            // by name, including those outside the band.
            this.myFlowLayout.Controls.AddRange(blocksInBand.Values.ToArray());

            this.ResumeLayout();
        }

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
            return ReportType.TREND;
        }

        #endregion

        #region Methods

        /// <summary>The classifier block_ classifier deleted.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnClassifierDeleted(object sender, EventArgs e)
        {
            var classifierBlock = (ClassifierSignatureBlock)sender;
            // The deleted event is raised with the enabled flag false while the block is still in
            // the panel; only then are this view's handlers removed and the block taken out of the
            // panel.
            this.ClassifierDeletedEvent.Raise(this, new ClassifierSignatureUpdatedEventArgs(classifierBlock.MyClassifierSignature, false));
            classifierBlock.ClassifierDeletedEvent.MyEvent -= this.OnClassifierDeleted;
            classifierBlock.ClassifierSelectedStateChangedEvent.MyEvent -= this.OnClassifierSelectedStateChanged;
            classifierBlock.EditClassifierEvent.MyEvent -= this.OnEditClassifierSignature;

            this.myFlowLayout.Controls.Remove(classifierBlock);
        }

        /// <summary>The classifier block_ classifier selected state changed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnClassifierSelectedStateChanged(object sender, ClassifierSignatureChangedEventArgs e)
        {
            // Each pass gives the clicked signature's block the raised border only if it had none,
            // clears every other block, and then copies that result into IsSelected. With A
            // bordered and B clicked, A loses its border and flag and B gains both; clicking B
            // again leaves all blocks unselected.
            foreach (var block in this.myFlowLayout.Controls.Cast<ClassifierSignatureBlock>())
            {
                block.BorderStyle = (block.MyClassifierSignature.Equals(e.MyClassifierSignature) && block.BorderStyle == BorderStyle.None)
                                        ? BorderStyle.Fixed3D
                                        : BorderStyle.None;
                block.MyClassifierSignature.IsSelected = (block.MyClassifierSignature.Equals(e.MyClassifierSignature) && block.BorderStyle == BorderStyle.Fixed3D);
            }

            // A fresh args object carries the clicked signature whether it ended selected or not,
            // so listeners read IsSelected to tell which.
            this.ClassifierSelectedStateChangedEvent.Raise(this, new ClassifierSignatureChangedEventArgs(e.MyClassifierSignature));
        }

        /// <summary>The classifier block_ edit classifier signature.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnEditClassifierSignature(object sender, ClassifierSignatureChangedEventArgs e)
        {
            // The block's args are passed through unchanged; only the sender becomes this view.
            this.EditClassifierEvent.Raise(this, e);
        }

        /// <summary>The panel2_ mouse enter.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnMyFlowLayoutMouseEnter(object sender, EventArgs e)
        {
            // Focus moves to the scrolling panel only while this view's form already holds focus,
            // so hovering never pulls focus from another window.
            if (this.ParentForm.ContainsFocus)
            {
                this.myFlowLayout.Focus();
            }
        }

        /// <summary>The unsubscribe from block events.</summary>
        private void UnsubscribeFromBlockEvents()
        {
            // Every control in the panel is treated as a block, since only blocks are ever added
            // to it.
            foreach (ClassifierSignatureBlock block in this.myFlowLayout.Controls)
            {
                block.ClassifierDeletedEvent.MyEvent -= this.OnClassifierDeleted;
                block.ClassifierSelectedStateChangedEvent.MyEvent -= this.OnClassifierSelectedStateChanged;
                block.EditClassifierEvent.MyEvent -= this.OnEditClassifierSignature;
            }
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

            base.Dispose(disposing);
        }

        /// <summary>The initialize component.</summary>
        private void InitializeComponent()
        {
            this.panelAutoSubmit = new Panel();
            this.lblExplanation = new Label();
            this.myFlowLayout = new FlowLayoutPanel();
            this.panelAutoSubmit.SuspendLayout();
            this.SuspendLayout();

            // panelAutoSubmit
            this.panelAutoSubmit.Controls.Add(this.lblExplanation);
            this.panelAutoSubmit.Dock = DockStyle.Top;
            this.panelAutoSubmit.Location = new Point(10, 10);
            this.panelAutoSubmit.Name = "panelAutoSubmit";
            this.panelAutoSubmit.Size = new Size(776, 37);
            this.panelAutoSubmit.TabIndex = 0;
            this.panelAutoSubmit.Visible = false;

            // lblExplanation
            this.lblExplanation.AutoSize = true;
            this.lblExplanation.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblExplanation.ForeColor = Color.Gainsboro;
            this.lblExplanation.Location = new Point(3, 6);
            this.lblExplanation.Name = "lblExplanation";
            this.lblExplanation.Size = new Size(246, 20);
            this.lblExplanation.TabIndex = 0;
            this.lblExplanation.Text = "Select signatures to enable/disable.";

            // myFlowLayout
            this.myFlowLayout.AutoScroll = true;
            this.myFlowLayout.Dock = DockStyle.Fill;
            this.myFlowLayout.Location = new Point(10, 47);
            this.myFlowLayout.Name = "myFlowLayout";
            this.myFlowLayout.Size = new Size(776, 154);
            this.myFlowLayout.TabIndex = 0;
            this.myFlowLayout.MouseEnter += this.OnMyFlowLayoutMouseEnter;

            // ClassifierSignatureManagerView
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.BackColor = Color.Black;
            this.Controls.Add(this.myFlowLayout);
            this.Controls.Add(this.panelAutoSubmit);
            this.DoubleBuffered = true;
            this.Name = "ClassifierSignatureManagerView";
            this.Padding = new Padding(10);
            this.Size = new Size(796, 211);
            this.panelAutoSubmit.ResumeLayout(false);
            this.panelAutoSubmit.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
