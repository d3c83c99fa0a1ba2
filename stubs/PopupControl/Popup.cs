// Stand-in for PopupControl (not served by any registry here): shows a control in a ToolStripDropDown below another control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PopupControl
{
    /// <summary>How the popup appears or goes; kept for the callers, drawn without animation.</summary>
    [Flags]
    public enum PopupAnimations
    {
        None = 0,
        Center = 0x10
    }

    /// <summary>
    /// A drop-down that hosts one control. It opens below the control given to Show, closes when
    /// it loses focus or on Close, and keeps the hosted control the size of its client area.
    /// </summary>
    public class Popup : ToolStripDropDown
    {
        private readonly ToolStripControlHost _host;

        public Popup(Control content)
        {
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }
            Content = content;
            AutoSize = false;
            DoubleBuffered = true;
            Padding = Padding.Empty;
            Margin = Padding.Empty;
            _host = new ToolStripControlHost(content);
            _host.AutoSize = false;
            _host.Padding = Padding.Empty;
            _host.Margin = Padding.Empty;
            Size = content.Size;
            Items.Add(_host);
        }

        /// <summary>The hosted control.</summary>
        public Control Content { get; private set; }

        public PopupAnimations ShowingAnimation { get; set; }

        public PopupAnimations HidingAnimation { get; set; }

        /// <summary>The name 038 ChannelBandFilterControl uses for ShowingAnimation.</summary>
        public PopupAnimations AnimationForShowing { get => ShowingAnimation; set => ShowingAnimation = value; }

        /// <summary>The name 038 ChannelBandFilterControl uses for HidingAnimation.</summary>
        public PopupAnimations AnimationForClosing { get => HidingAnimation; set => HidingAnimation = value; }

        /// <summary>Opens the popup under the given control, left edges aligned.</summary>
        public void Show(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            Show(control, new Point(0, control.Height));
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (_host != null)
            {
                _host.Size = new Size(ClientSize.Width - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
                Content.Size = _host.Size;
            }
        }
    }
}
