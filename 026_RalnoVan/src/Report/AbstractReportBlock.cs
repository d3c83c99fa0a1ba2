/*
 * A base for the report blocks shown in the report builder's side bar: a title bar with resnap,
 * edit and delete buttons sits over a thumbnail area with a timestamp. When drag and drop is
 * enabled, a press on the title sets a drag state and is re-raised on the block itself. The
 * block's own handlers then show a half-transparent snapshot in a borderless form, move that form
 * with the mouse, and on release reorder the block inside the view's table container. Subclasses
 * supply editing, resnap content and XML output.
 */
using RalnoVan.View;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using ReportBuilderView = RalnoVan.ReportBuilder.View.ReportBuilderSideBarView;

namespace RalnoVan.Report {
    public abstract partial class AbstractReportBlock : UserControl {
        /// <summary>
        /// Snapshot of the block shown in the drag form. It is created on the first press at the
        /// block's size at that moment and reused afterwards.
        /// </summary>
        private Bitmap MyFadeBitmap;
        /// <summary>
        /// Last mouse event seen, used to turn successive moves into X and Y deltas.
        /// </summary>
        private MouseEventArgs MyOldMouse;
        /// <summary>
        /// Static, so all blocks share one drag form, and each constructor replaces it with a new
        /// one.
        /// </summary>
        private static Form MyTransparentForm;
        private string _myTitle;

        protected AbstractReportBlock(ReportBuilderView rp, IReportable myBaseView, bool enableDragDrop) {
            MyBaseView = myBaseView;
            InitializeComponent();

            // Dragging/Dropping works fine w/Block as the primary control,
            // but only if it handles ALL mouse events. Otherwise, we don't catch them.
            // To make this really work here, we would have to unhook and
            // re-hook the above events to all the
            // child controls of Block. 
            MyEnableDragDrop = enableDragDrop;
            // The title label and panel handlers set the drag state before re-raising on the
            // block, so a drag can only begin from the title bar.
            if (enableDragDrop) {
                MouseMove += AbstractReportPanel_MouseMove;
                MouseDown += AbstractReportPanel_MouseDown;
                MouseUp += AbstractReportPanel_MouseUp;
                titleLbl.MouseMove += titleLbl_MouseMove;
                titleLbl.MouseDown += titleLbl_MouseDown;
                titleLbl.MouseUp += titleLbl_MouseUp;
                titlePanel.MouseMove += titlePanel_MouseMove;
                titlePanel.MouseDown += titlePanel_MouseDown;
                titlePanel.MouseUp += titlePanel_MouseUp;
            } else {
                // Replaces the designer's hand cursor, so the title bar no longer suggests that it
                // can be dragged.
                titleLbl.Cursor = Cursors.Arrow;
                titlePanel.Cursor = Cursors.Arrow;
            }

            MyReportBuilderView = rp;

            // Half opacity, no border and manual placement let this form float at any screen
            // position as the drag ghost.
            Form transparentForm = new Form();
            transparentForm.Opacity = 0.5;
            transparentForm.FormBorderStyle = FormBorderStyle.None;
            transparentForm.StartPosition = FormStartPosition.Manual;
            MyTransparentForm = transparentForm;

            // User painting with double buffering reduces flicker while the container is
            // invalidated during a drag.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // Replaces the designer's gray-on-transparent look with the current display scheme's
            // colors.
            timestampLabel.ForeColor = ColorSchemes.Instance.MyDisplayScheme.LabelForeColor;
            timestampLabel.BackColor = ColorSchemes.Instance.MyDisplayScheme.GraphBackColor;
        }

        #region Properties

        /// <summary>
        /// Index of this block in the table container at the last press, or -1 when the container
        /// does not hold it.
        /// </summary>
        private int MyPanelIndex { get; set; }

        /// <summary>
        /// Drag position in the table container's coordinates. It starts as the press point offset
        /// by the block's location and then moves by each drag delta.
        /// </summary>
        public Point DragPoint { get; private set; }

        public IReportable MyBaseView { get; set; }

        public virtual string MyTitle {
            get {
                return _myTitle;
            }

            set {
                // An empty title is ignored and the previous one is kept in both the field and the
                // label; a null title is still assigned.
                if (value != "") {
                    _myTitle = value;
                    titleLbl.Text = value;
                }
            }
        }

        public virtual string MyDefaultDescription {
            get {
                return MyBaseView.DefaultReportText;
            }
        }

        public virtual string MyHtmlDescription { get; set; }

        public string MyRtfDescription { get; set; }

        /// <summary>
        /// Matches the thumbnail panel width of 316 set in InitializeComponent; the height below
        /// matches its 100.
        /// </summary>
        protected int MyThumbnailWidth {
            get {
                return 316;
            }
        }

        protected int MyThumbnailHeight {
            get {
                return 100;
            }
        }

        protected ReportBuilderView MyReportBuilderView { get; private set; }

        protected bool MyEnableDragDrop { get; set; }

        public bool MyDragState { get; private set; }
        #endregion

        #region Methods and Events

        /// <summary>
        /// Asks the side-bar view to remove this block.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e) {
            MyReportBuilderView.RemovePanel(this);
        }

        protected virtual void EditPropertiesButton_Click(object sender, EventArgs e) {
        }

        private void ResnapButton_Click(object sender, EventArgs e) {
            Resnap();
        }

        private void MyTransparentForm_LostFocus(object sender, EventArgs e) {
            MyTransparentForm.Hide();
        }

        /// <summary>
        /// The sender is the block itself, because the title handlers re-raise through OnMouseDown.
        /// The handler records the index and the mouse position, returns early when the block is
        /// not in the container, and otherwise paints the block into the bitmap and shows it at the
        /// computed screen position.
        /// </summary>
        private void AbstractReportPanel_MouseDown(object sender, MouseEventArgs e) {
            AbstractReportBlock target = (AbstractReportBlock)sender;
            MyPanelIndex = MyReportBuilderView.MyTableContainer.Controls.IndexOf(target);
            MyOldMouse = e;

            if (MyPanelIndex == -1) {
                return;
            }

            if (MyFadeBitmap == null) {
                MyFadeBitmap = new Bitmap(target.Size.Width, target.Size.Height);
            }

            target.DrawToBitmap(MyFadeBitmap, target.ClientRectangle);
            MyTransparentForm.BackgroundImage = MyFadeBitmap;

            DragPoint = new Point(target.Location.X + e.X, target.Location.Y + e.Y);

            MyTransparentForm.Size = target.Size;
            MyTransparentForm.ShowInTaskbar = false;
            MyTransparentForm.Location = GetFadedFormPosition(e.Location, MyPanelIndex);
            MyTransparentForm.LostFocus += MyTransparentForm_LostFocus;
            MyTransparentForm.Show();
        }

        private void AbstractReportPanel_MouseUp(object sender, MouseEventArgs e) {
            // A block not hosted in the table container has nothing to reorder.
            if (MyPanelIndex != -1)
            foreach (Control c in MyReportBuilderView.MyTableContainer.Controls) {
                bool isTarget;

                // Example with 128-pixel blocks at Y 0, 131, 262 and 393, dragging the block at
                // index 2. A drag point of 450 is at least 259, so the downward test applies, and
                // index 3 is the first whose bottom plus 3 (524) reaches it. A drag point of 100
                // takes the upward test, and index 1 matches because 100 is at most 131 + 64.
                if (DragPoint.Y >= MyReportBuilderView.MyTableContainer.Controls[MyPanelIndex].Location.Y - 3) {
                    // Dragged downwards: drop below the first block reached, or at the end.
                    isTarget = DragPoint.Y <= c.Location.Y + c.Height + 3
                        || MyReportBuilderView.MyTableContainer.Controls.IndexOf(c) == MyReportBuilderView.MyTableContainer.Controls.Count - 1;
                } else {
                    // Dragged upwards: drop above the first block whose middle lies below the drag point.
                    isTarget = DragPoint.Y <= c.Location.Y + c.Height / 2;
                }

                if (!isTarget) {
                    continue;
                }

                int i = MyReportBuilderView.MyTableContainer.Controls.IndexOf(c);

                // Indices below the fixed panel count are never drop targets, and the loop moves
                // on to later controls instead.
                if (i >= MyReportBuilderView.MyFixedPanelCount) {
                    MyReportBuilderView.MyTableContainer.Controls.SetChildIndex(
                        MyReportBuilderView.MyTableContainer.Controls[MyPanelIndex], i);
                    break;
                }
            }

            // Runs whether or not a target was found, so the ghost always hides and the view
            // refreshes.
            MyTransparentForm.Hide();
            MyReportBuilderView.MyTableContainer.Invalidate();
            MyReportBuilderView.HandleAutoRefresh();
        }

        private void AbstractReportPanel_MouseMove(object sender, MouseEventArgs e) {
            // Moves only while a title press is held. The delta since the previous event shifts
            // both the drag point and the ghost form.
            if (MyDragState) {
                DragPoint = new Point(DragPoint.X + e.X - MyOldMouse.X, DragPoint.Y + e.Y - MyOldMouse.Y);
                MyTransparentForm.Location = new Point(MyTransparentForm.Location.X + e.X - MyOldMouse.X, MyTransparentForm.Location.Y + e.Y - MyOldMouse.Y);
                MyReportBuilderView.MyTableContainer.Invalidate();
            }

            // Updated on every move, dragging or not, so a delta never spans more than one event.
            MyOldMouse = e;
        }

        /// <summary>
        /// Marks a drag in progress, then re-raises the event on the block so its press handler
        /// builds the ghost; the event coordinates pass through unchanged.
        /// </summary>
        private void titleLbl_MouseDown(object sender, MouseEventArgs e) {
            MyDragState = true;
            OnMouseDown(e);
        }

        private void titlePanel_MouseDown(object sender, MouseEventArgs e) {
            MyDragState = true;
            OnMouseDown(e);
        }

        /// <summary>
        /// Clears the drag state before the block's release handler reorders the block and hides
        /// the ghost.
        /// </summary>
        private void titlePanel_MouseUp(object sender, MouseEventArgs e) {
            MyDragState = false;
            OnMouseUp(e);
        }

        private void titleLbl_MouseUp(object sender, MouseEventArgs e) {
            MyDragState = false;
            OnMouseUp(e);
        }

        private void titleLbl_MouseMove(object sender, MouseEventArgs e) {
            OnMouseMove(e);
        }

        private void titlePanel_MouseMove(object sender, MouseEventArgs e) {
            OnMouseMove(e);
        }

        /// <summary>
        /// Moves focus to the table container whenever the pointer enters any part of the block.
        /// </summary>
        private void thumbnailPanel_MouseEnter(object sender, EventArgs e) {
            bool focussed = MyReportBuilderView.MyTableContainer.Focus();
        }

        /// <summary>
        /// Children added to the thumbnail later get the same focus handler, and lose it again when
        /// they are removed.
        /// </summary>
        private void thumbnailPanel_ControlAdded(object sender, ControlEventArgs e) {
            e.Control.MouseEnter += thumbnailPanel_MouseEnter;
        }

        private void thumbnailPanel_ControlRemoved(object sender, ControlEventArgs e) {
            e.Control.MouseEnter -= thumbnailPanel_MouseEnter;
        }

        /// <summary>
        /// Takes the resnap button out of the title bar's buttons panel.
        /// </summary>
        public void ShowSnapBtn(bool b) {
            buttonsPanel.Controls.Remove(resnapButton);
        }

        protected void ShowDeleteBtn(bool b) {
            buttonsPanel.Controls.Remove(deleteButton);
        }

        /// <summary>
        /// Refreshes the timestamp from the base view when one is set, then always triggers the
        /// view's auto-refresh.
        /// </summary>
        protected virtual void Resnap() {
            if (MyBaseView != null) {
                timestampLabel.Text = MyBaseView.ReportTimeStamp;
            }

            MyReportBuilderView.HandleAutoRefresh();
        }

        /// <summary>
        /// Turns the press point into a screen position: it adds fixed offsets, the parent form's
        /// location, and the selected block's height plus 3 times its index, then subtracts scroll.
        /// Example: mouse at (20, 10), a 40-pixel top panel, a parent form at (100, 50) that is 400
        /// wide, a 128-high block at index 2, a 330-wide view and no scroll give Y = 10 + 90 + 50 +
        /// 262 = 412 and X = 20 + 500 - 340 = 180.
        /// </summary>
        private Point GetFadedFormPosition(Point mousePoint, int selectedIndex) {
            Point p = mousePoint;
            p.Y += (50 + MyReportBuilderView.Controls["TopPanel"].Height);

            if (MyReportBuilderView.ParentForm != null) {
                p.Y += MyReportBuilderView.ParentForm.Location.Y;
            }

            p.Y += (MyReportBuilderView.MyTableContainer.Controls[selectedIndex].Height + 3) * selectedIndex;

            if (MyReportBuilderView.ParentForm != null) {
                p.X += (MyReportBuilderView.ParentForm.Location.X + MyReportBuilderView.ParentForm.Width);
            }

            p.X -= (MyReportBuilderView.Width + 10);
            p.Y -= MyReportBuilderView.MyTableContainer.VerticalScroll.Value;
            p.X -= MyReportBuilderView.MyTableContainer.HorizontalScroll.Value;

            return p;
        }

        /// <summary>
        /// Stretches the image to exactly w by h with bicubic interpolation, without keeping its
        /// aspect ratio; the caller owns the returned bitmap.
        /// </summary>
        protected static Bitmap ScaleImage(int w, int h, Image img) {
            Bitmap b = new Bitmap(w, h);
            Graphics g = Graphics.FromImage(b);

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(img, 0, 0, w, h);
            g.Dispose();

            return b;
        }

        #endregion

        #region Xml Methods
        /// <summary>
        /// The base writes nothing; overriding blocks receive the writer, the zip archive and the
        /// images directory.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer, Ionic.Zip.ZipFile zip, String imagesOutputDir) {
        }

        public virtual void WriteTemplateXml(XmlWriter writer, Ionic.Zip.ZipFile zip, String imagesOutputDir) {
        }
        #endregion
    }
}
