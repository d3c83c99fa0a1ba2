/*
 * A group box that draws its own frame in BorderColor, black by default. OnPaint draws a solid
 * border inset 3 pixels from the client area, with its top edge lowered to the middle of the
 * caption, then paints a back-colored patch over that edge and writes the caption on it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace RalnoVan.View
{
    public class ColorGroupBox : GroupBox
    {
        private Color borderColor;

        public ColorGroupBox()
        {
            this.BorderColor = Color.Black;
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Size labelSize = TextRenderer.MeasureText(this.Text, this.Font);
            Rectangle tRectangle = this.ClientRectangle;
            // Example: a caption 16 pixels tall puts the top edge at Y 11 and the bottom edge 3
            // pixels above the client bottom, and the caption box at X 9, Y 3.
            tRectangle.Height = tRectangle.Height - (6 + labelSize.Height / 2);
            tRectangle.Width = tRectangle.Width - 6;
            tRectangle.Y = tRectangle.Y + (3 + labelSize.Height / 2);
            tRectangle.X = tRectangle.X + 3;
            ControlPaint.DrawBorder(e.Graphics, tRectangle, this.BorderColor, ButtonBorderStyle.Solid);

            // draw the label
            Rectangle labelRectangle = tRectangle;
            labelRectangle.X = labelRectangle.X + 6;
            labelRectangle.Y = labelRectangle.Y - labelSize.Height / 2;
            labelRectangle.Width = labelSize.Width;
            labelRectangle.Height = labelSize.Height;
            e.Graphics.FillRectangle(new SolidBrush(this.BackColor), labelRectangle);
            e.Graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), labelRectangle);
        }
    }
}
