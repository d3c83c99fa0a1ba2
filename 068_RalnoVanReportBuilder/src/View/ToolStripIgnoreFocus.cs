using System.Windows.Forms;

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    ///     A custom ToolStrip that takes focus when it is activated by the mouse, so that a single click
    ///     reaches its items.
    /// </summary>
    public class ToolStripIgnoreFocus : ToolStrip
    {
        protected override void WndProc(ref Message m)
        {
            // Win32 message id for a mouse click on an inactive window.
            const int WM_MOUSEACTIVATE = 0x0021;

            // On a mouse activate, take the focus if we can and don't have it yet.
            if (m.Msg == WM_MOUSEACTIVATE && CanFocus && !Focused)
            {
                // Focus is taken before the base handling, so the activating click also reaches
                // the item under it.
                Focus();
            }

            // Pass every message on to the base method
            base.WndProc(ref m);
        } // end WndProc()
    } // end class ToolStripIgnoreFocus
} // end namespace
