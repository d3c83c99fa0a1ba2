/*
 * An owner-drawn tab control that paints flat header rectangles, optional images from ItsImages,
 * ellipsis-trimmed titles and a thick line under the header row. Its colors come from a
 * StyleProvider resolved from the dependency-injection kernel. Through the event aggregator it
 * subscribes to ColorSchemeChangedEvent to recolor and repaint, and publishes
 * TabHeaderRightClickedEvent for right-clicks on a header. It reports a content area starting just
 * below the headers, and Dispose removes the subscriptions the constructor makes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using StyleProvider = RalnoVan.Chrome.StyleProvider;

namespace RalnoVan.View
{
    [ToolboxBitmap(typeof(TabControl))]
    public partial class CustomTabControl : TabControl, IHideable
    {
        /// <summary>
        /// Also replaces the brush that OnPaintBackground fills with, so a new color shows on the
        /// next paint.
        /// </summary>
        public override Color BackColor
        {
            get => base.BackColor;
            set { _backBrush = new SolidBrush(value); base.BackColor = value; }
        }
        
        private Brush _backBrush;
        private StyleProvider _styleProvider;
        private readonly IEventAggregator _eventAggregator;
        
        /// <summary>
        /// With tabs, pages start 2 px below the first header's bottom and are inset 2 px at the
        /// sides and 4 px at the bottom. A header bottom of 15 in a 400×300 control gives
        /// (2,17,396,279).
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                switch (TabCount)
                {
                    case 0:
                        return new Rectangle(0, 0, Width, Height);
                    default:
                        Rectangle tabRect = GetTabRect(0);
                        int height = tabRect.Bottom + 2;
                        int width = Width - 4;
                        int bottom = Height - height - 4;

                        return new Rectangle(2, height, width, bottom);
                }
            }
        }

        public Image[] ItsImages
        {
            get => _images;
            set => _images = value;
        }
        
        public CustomTabControl(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            InitializeControl();
            SubscribeEvents();
        }

        /// <summary>
        /// Detaches the MouseUp handler and the ColorSchemeChangedEvent subscription before
        /// disposing the base control.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
            base.Dispose();
        }

        /// <summary>
        /// UserPaint routes all drawing to OnPaint, DoubleBuffer reduces flicker, and ResizeRedraw
        /// repaints on resize, which the width-dependent border line needs; headers are 15 px tall.
        /// </summary>
        private void InitializeControl()
        {
            _styleProvider = Ninject.ResolutionExtensions.Get<StyleProvider>(Diagnostics.IoC.DependencyInjection.Instance.ItsKernel);
            _backBrush = new SolidBrush(_styleProvider.ItsDisplayColorScheme.ItsBackColor);
            ItemSize = new Size(0, 15);
            Padding = new Point(0, 0);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            ResizeRedraw = true;
        }

        private void SubscribeEvents()
        {
            MouseUp += OnTabMouseUp;
            ((BaseEvent<EventArgs>) _eventAggregator.GetEvent<ColorSchemeChangedEvent>()).Subscribe(OnColorSchemeChanged);
        }

        private void UnsubscribeEvents()
        {
            MouseUp -= OnTabMouseUp;
            ((BaseEvent<EventArgs>)_eventAggregator.GetEvent<ColorSchemeChangedEvent>()).Unsubscribe(OnColorSchemeChanged);
        }

        /// <summary>
        /// Setting BackColor rebuilds the background brush, and Invalidate repaints the tabs, whose
        /// colors are read from the style provider on every paint.
        /// </summary>
        private void OnColorSchemeChanged(EventArgs args)
        {
            BackColor = _styleProvider.ItsDisplayColorScheme.ItsBackColor;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawTabs(e);
            DrawContentBorder(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            e.Graphics.FillRectangle(_backBrush, ClientRectangle);
        }
        
        /// <summary>
        /// On a right click, the first header that spans the pointer horizontally (edges excluded)
        /// and whose bottom lies below it publishes its page and the click location. The header top
        /// is not checked. A header at Left 40, Width 60, Bottom 15 matches (60,10), but not
        /// (40,10) or (60,15).
        /// </summary>
        private void OnTabMouseUp(object sender, MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    var i = 0;
                    foreach (TabPage tabPage in TabPages)
                    {
                        Rectangle tabRect = GetTabRect(i++);
                        if (e.X <= tabRect.Left)
                        {
                            continue;
                        }

                        if (e.X >= tabRect.Left + tabRect.Width)
                        {
                            continue;
                        }

                        if (e.Y >= tabRect.Bottom)
                        {
                            continue;
                        }

                        ((BaseEvent<TabHeaderRightClickedEventArgs>)_eventAggregator.GetEvent<TabHeaderRightClickedEvent>()).Publish(new TabHeaderRightClickedEventArgs(tabPage, e.Location));
                        return;
                    }

                    break;
            }
        }

        /// <summary>
        /// A plain rectangle around the header, filled by FillTabBackground.
        /// </summary>
        private GraphicsPath GetTabPath(int index)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(GetTabRect(index));

            return path;
        }

        private void DrawTabs(PaintEventArgs e)
        {
            switch (TabCount)
            {
                case > 0:
                    {
                        for (int i = 0; i < TabCount; i++)
                        {
                            DrawTab(e, i);
                        }

                        break;
                    }
            }
        }
        
        public enum TabControlDisplayManager
        {
            Default,
            Custom
        }

        private Image[] _images;

        /// <summary>
        /// Background first, the image only when ItsImages is set, then the text on top.
        /// </summary>
        private void DrawTab(PaintEventArgs e, int index)
        {
            GraphicsPath path = GetTabPath(index);
            FillTabBackground(e.Graphics, index, path);
            switch (ItsImages)
            {
                case not null:
                    DrawTabImage(e.Graphics, index);
                    break;
            }
            DrawTabText(e.Graphics, index);
        }

        /// <summary>
        /// Headers with zero width or height are skipped. The selected tab gets the scheme's
        /// selected-item color and the others its back color; the brush is created per call and
        /// disposed after filling.
        /// </summary>
        private void FillTabBackground(Graphics graphics, int index, GraphicsPath path)
        {
            Rectangle rectangle = GetTabRect(index);

            switch (rectangle.Width)
            {
                case 0:

                    return;
            }

            switch (rectangle.Height)
            {
                case 0:
                    return;
            }

            SolidBrush brush = new SolidBrush(_styleProvider.ItsDisplayColorScheme.ItsBackColor);
            switch (index)
            {
                case var _ when index == SelectedIndex:
                    brush.Color = _styleProvider.ItsDisplayColorScheme.ItsSelectedItemBackColor;
                    break;
            }

            graphics.FillPath(brush, path);
            brush.Dispose();
        }

        /// <summary>
        /// Draws only when the page's ImageIndex lies in 0..Length-1 of ItsImages, at the image's
        /// natural size, 2 px inside the header's left edge and at a fixed y of 6.
        /// </summary>
        private void DrawTabImage(Graphics graphics, int index)
        {
            Image image = null;
            int imageIndex = TabPages[index].ImageIndex;
            switch (imageIndex)
            {
                case var _ when imageIndex > -1:
                    {
                        if (imageIndex >= ItsImages.Length)
                        {
                            break;
                        }

                        image = ItsImages[imageIndex];

                        break;
                    }
            }

            switch (image)
            {
                case not null:
                    {
                        Rectangle tabRect = GetTabRect(index);
                        graphics.DrawImage(image, tabRect.Left + 2, 6, image.Width, image.Height);

                        break;
                    }
            }
        }

        /// <summary>
        /// Text starts 2 px after any drawable image and is vertically centered with ellipsis
        /// trimming; a header at x 50 with a 16 px image puts the text at x 68.
        /// </summary>
        private void DrawTabText(Graphics graphics, int index)
        {
            string text = TabPages[index].Text;
            Rectangle tabRect = GetTabRect(index);
            // Text is drawn for every tab, shifted past the image when the tab has a drawable one.
            int imageIndex = TabPages[index].ImageIndex;
            int imageWidth = ItsImages != null && imageIndex >= 0 && imageIndex < ItsImages.Length && ItsImages[imageIndex] != null ? ItsImages[imageIndex].Width : 0;
            {
                Rectangle textRectangle = new Rectangle(tabRect.Left + imageWidth + 2, tabRect.Top + 2, tabRect.Width - imageWidth + 2, tabRect.Height - 2);
                StringFormat strFormat = new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center,
                    Trimming = StringTrimming.EllipsisCharacter
                };

                graphics.DrawString(text, Font, new SolidBrush(_styleProvider.ItsDisplayColorScheme.ItsForeColor), textRectangle, strFormat);
            }
        }

        /// <summary>
        /// Draws a 3 px line in the selected-item color across the content width, centered one
        /// pixel below the first header's bottom. With headers ending at 15, the line sits on y 16,
        /// just above pages starting at 17.
        /// </summary>
        private void DrawContentBorder(PaintEventArgs e)
        {
            switch (TabCount)
            {
                case > 0:
                    {
                        int startX = DisplayRectangle.Left;
                        int endX = DisplayRectangle.Right - 1;
                        int lineY = GetTabRect(0).Bottom + 1;
                        e.Graphics.DrawLine(new Pen(_styleProvider.ItsDisplayColorScheme.ItsSelectedItemBackColor, 3), startX, lineY, endX, lineY);
                        break;
                    }
            }
        }
        
        /// <summary>
        /// The index must lie in 0..Count; otherwise List.Insert throws before TabPages.Clear runs,
        /// leaving the pages unchanged.
        /// </summary>
        public void InsertTabPage(int index, TabPage tab)
        {
            // Insert tab page in the control
            List<TabPage> tempTabs = TabPages.Cast<TabPage>().ToList();
            tempTabs.Insert(index, tab); // Insert the tab to the desired position
            TabPages.Clear();
            TabPages.AddRange(tempTabs.ToArray());
        }

        /// <summary>
        /// Explicit IHideable member forwarding to the control's own Visible property.
        /// </summary>
        bool IHideable.Visible
        {
            get => Visible;
            set => Visible = value;
        }
    }
}
