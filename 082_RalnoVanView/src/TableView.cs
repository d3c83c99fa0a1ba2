/*
 * Hosts a single styled grid that fills the control and gives subclasses hooks to extend it. A
 * header click records the clicked column index, cell painting is routed to an overridable handler
 * that does nothing here, and serialization returns an empty table unless a subclass overrides it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public class TableView : UserControl
    {
        public TableView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose, not on the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        public CustomDataGridView ItsDataGridView;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ItsDataGridView = new RalnoVan.View.CustomDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.ItsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ItsDataGridView
            // 
            this.ItsDataGridView.AllowUserToAddRows = false;
            this.ItsDataGridView.AllowUserToDeleteRows = false;
            this.ItsDataGridView.AllowUserToOrderColumns = true;            
            this.ItsDataGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(25, 25, 25);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(55, 55, 55);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.ItsDataGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.ItsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ItsDataGridView.BackgroundColor = System.Drawing.Color.Black;
            this.ItsDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gray;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ItsDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.ItsDataGridView.ColumnHeadersHeight = 22;
            this.ItsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Lime;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(55, 55, 55);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.ItsDataGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.ItsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ItsDataGridView.GridColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.ItsDataGridView.Location = new System.Drawing.Point(0, 0);
            this.ItsDataGridView.MultiSelect = false;
            this.ItsDataGridView.Name = "ItsDataGridView";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ItsDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.ItsDataGridView.RowHeadersVisible = false;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(55, 55, 55);
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.ItsDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.ItsDataGridView.ShowCellErrors = false;
            this.ItsDataGridView.ShowCellToolTips = false;
            this.ItsDataGridView.ShowEditingIcon = false;
            this.ItsDataGridView.ShowRowErrors = false;
            this.ItsDataGridView.Size = new System.Drawing.Size(551, 305);
            this.ItsDataGridView.TabIndex = 3;
            this.ItsDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ItsDataGridView_ColumnHeaderMouseClick);
            this.ItsDataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DataGridView_CellPainting);
            // 
            // TableView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ItsDataGridView);
            this.Name = "TableView";
            this.Size = new System.Drawing.Size(551, 305);
            ((System.ComponentModel.ISupportInitialize)(this.ItsDataGridView)).EndInit();
            this.ResumeLayout(false);

        }	

        #endregion

        #region Variables

        private Color itsDarkHeaderColor = Color.FromArgb(154,154,154);
        private Color itsLightHeaderColor = Color.FromArgb(204,204,204);
        private int itsSelectedColumnIndex;

        #endregion

        #region Variable Access Methods

        protected Color ItsDarkHeaderColor
        {
            get { return itsDarkHeaderColor; }
            set 
            { 
                itsDarkHeaderColor = value;
                // Passing true invalidates child controls too, so the grid is repainted along with
                // this control.
                this.Invalidate(true);
            }
        }

        protected Color ItsLightHeaderColor
        {
            get { return itsLightHeaderColor; }
            set 
            { 
                itsLightHeaderColor = value;
                this.Invalidate(true);
            }
        }

        protected virtual int ItsSelectedColumnIndex
        {
            get { return itsSelectedColumnIndex; }
            set { itsSelectedColumnIndex = value; }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Empty by default; the grid's CellPainting event is wired to this method, so a subclass
        /// overrides it to draw cells.
        /// </summary>
        protected virtual void DataGridView_CellPainting(Object sender, DataGridViewCellPaintingEventArgs e)
        { 
        }
        
        private void ItsDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Stored through the virtual property, so an override of its setter sees each header
            // click.
            ItsSelectedColumnIndex = e.ColumnIndex;
        }

        #endregion

        #region Public

        public virtual string[][] SerializeTableAs2dArray()
        {
            // Returns zero rows rather than null, so callers can loop over the result without a
            // check.
            return new string[0][];
        }

        #endregion
    }
}
