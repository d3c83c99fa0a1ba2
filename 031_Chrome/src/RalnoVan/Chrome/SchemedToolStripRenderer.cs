using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
namespace RalnoVan.Chrome
{
    /// <summary>
    /// A <see cref="ToolStripRenderer" /> with customizable colors.
    /// </summary>
    public class SchemedToolStripRenderer
      : ToolStripRenderer
    {
        /// <summary>
        /// Colors are static, so a setter changes every instance of this renderer at once; strips
        /// pick up the new color only when they next repaint.
        /// </summary>
        private static Color backColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Sets the background color.
        /// </summary>
        public static Color BackColor
        {
            set { backColor = value; }
        }

        private static Color foreColor = Color.FromArgb(0, 0, 0);

        /// <summary>
        /// Sets the foreground color.
        /// </summary>
        public static Color ForeColor
        {
            set { foreColor = value; }
        }

        private static Color hoverColor = Color.FromArgb(200, 200, 200);

        /// <summary>
        /// Sets the hover color.
        /// </summary>
        public static Color HoverColor
        {
            set { hoverColor = value; }
        }

        private static Color selectedColor = Color.FromArgb(150, 150, 150);

        /// <summary>
        /// Sets the selected color.
        /// </summary>
        public static Color SelectedColor
        {
            set { selectedColor = value; }
        }

        /// <summary>
        /// Renders the background of <see cref="ToolStripButton" /> elements.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderButtonBackground(e);
            ToolStripButton button = e.Item as ToolStripButton;
            if (button != null)
            {
                if (button.Selected)
                    e.Graphics.FillRectangle(new SolidBrush(hoverColor), 1, 1, button.Width - 2, button.Height - 2);
                // This runs after the hover fill, so a checked button that is also hovered shows
                // the foreground fill, not the hover shade.
                if (button.Checked)
                    e.Graphics.FillRectangle(new SolidBrush(foreColor), 1, 1, button.Width - 2, button.Height - 2);
            }
        }

        /// <summary>
        /// Renders the background of <see cref="ToolStripDropDownButton" />
        /// elements.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderDropDownButtonBackground(e);
            if (!e.Item.Selected) return;
            e.Graphics.FillRectangle(new SolidBrush(selectedColor), 1, 1, e.Item.Width - 2, e.Item.Height - 2);
        }

        /// <summary>
        /// Renders the text of any toolstrip element.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Only menu items are recolored; text on other items keeps whatever color the event
            // already carries.
            if (e.Item is ToolStripMenuItem)
            {
                e.TextColor = foreColor;
            }
            base.OnRenderItemText(e);
        }

        /// <summary>
        /// Renders the background of any <see cref="ToolStripMenuItem" />
        /// items.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderMenuItemBackground(e);
            // The brush starts in the background color but is only used after Selected or Pressed
            // change its color; an item that is neither gets no fill here.
            SolidBrush background = new SolidBrush(backColor);
            if (e.Item.Selected)
            {
                background.Color = hoverColor;
                e.Graphics.FillRectangle(background, 0, 0, e.Item.Width, e.Item.Height);
            }
            // Pressed is checked after Selected, so a pressed item ends up in the selected color
            // over the hover fill.
            if (e.Item.Pressed)
            {
                background.Color = selectedColor;
                e.Graphics.FillRectangle(background, 0, 0, e.Item.Width, e.Item.Height);
            }
        }

        /// <summary>
        /// Renders separator elements in any toolstrip.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            Pen p = new Pen(foreColor);
            if (e.Vertical)
            {
                // The vertical separator is a foreground line with a one-pixel background line
                // just to its right, each inset a little from the top and bottom.
                int x = e.Item.Width / 2;
                e.Graphics.DrawLine(p, x, 3, x, e.Item.Height - 5);
                p.Color = backColor;
                x++;
                e.Graphics.DrawLine(p, x, 4, x, e.Item.Height - 4);
            }
            else
            {
                int y = e.Item.Height / 2;
                e.Graphics.DrawLine(p, 4, y, e.Item.Width - 4, y);
            }
        }

        /// <summary>
        /// Renders the background of <see cref="ToolStripSplitButton" />
        /// elements.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderSplitButtonBackground(e);
            if (e.Item.Selected)
                e.Graphics.FillRectangle(new SolidBrush(hoverColor), 1, 1, e.Item.Width - 2, e.Item.Height - 2);
            // Only a split button whose Tag equals the string from the resource store gets the
            // foreground fill; a null Tag skips the comparison.
            if (e.Item.Tag != null && e.Item.Tag.Equals(ResourceStringStore.GetString(14375)))
                e.Graphics.FillRectangle(new SolidBrush(foreColor), 1, 1, e.Item.Width - 2, e.Item.Height - 2);
            // The drop-down arrow is a small triangle inset 3 pixels from the right edge. For an
            // item 24 high and 40 wide: centerY 12, rightx 37, points (32,12), (37,12), (34,15).
            int centerY = e.Item.Height / 2;
            int rightx = e.Item.Width - 3;
            Point[] triangle = new Point[]
        {
          new Point(rightx - 5, centerY),
          new Point(rightx, centerY),
          new Point(rightx - 3, centerY + 3), }
            ;
            // The arrow is drawn in the foreground color, so on a button filled with the
            // foreground color it is not visible.
            e.Graphics.FillPolygon(new SolidBrush(foreColor), triangle);
        }

        /// <summary>
        /// Renders the background of any toolstrip element.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBackground(e);
            Color backgroundColor = backColor;
            // Drop-down menus take the selected color as their background, while other strips use
            // the background color.
            if (e.ToolStrip.IsDropDown)
                backgroundColor = selectedColor;
            DrawRectangle(e.Graphics, e.AffectedBounds, backgroundColor);
        }

        /// <summary>
        /// Renders the background of <see cref="ToolStripOverflowButton" />
        /// elements.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderOverflowButtonBackground(e);
            ToolStripOverflowButton button = e.Item as ToolStripOverflowButton;
            if (button == null) return;
            // The overflow button's image is stretched to one pixel less than the button's width
            // and height.
            if (button.Image != null)
                e.Graphics.DrawImage(button.Image, 0, 0, button.Width - 1, button.Height - 1);
        }

        private static void DrawRectangle(Graphics graphics, Rectangle rectangle, Color color)
        {
            SolidBrush brush = new SolidBrush(color);
            graphics.FillRectangle(brush, rectangle);
        }

        /// <summary>
        /// Renders the arrows on any arrow element.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
        {
            // As with text, only menu item arrows take the foreground color.
            if (e.Item is ToolStripMenuItem)
                e.ArrowColor = foreColor;
            base.OnRenderArrow(e);
        }

        /// <summary>
        /// Renders checkmarks on <see cref="ToolStripMenuItem" /> elements.
        /// </summary>
        /// <param name="e">Rendering parameters</param>
        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            // Non-menu items fall back to the base check rendering.
            if (!(e.Item is ToolStripMenuItem))
            {
                base.OnRenderItemCheck(e);
                {
                    return;
                }
          }
            // Antialiasing keeps the slanted check edges smooth; it stays set on the Graphics for
            // any later drawing in the same paint.
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The check glyph is drawn inside the image area shrunk by 4 pixels on the left and
            // right and 6 on the top and bottom. For a 16 by 16 area that leaves 8 wide by 4 high.
            Rectangle r = new Rectangle(e.ImageRectangle.Location, e.ImageRectangle.Size);
            r.Inflate(-4, -6);
            e.Graphics.FillPolygon(new SolidBrush(foreColor), new Point[]
            {
        new Point(r.Left, r.Bottom - r.Height / 2),
        new Point(r.Left + r.Width / 3, r.Bottom),
        new Point(r.Right, r.Top)
      });
        }
    }
}
