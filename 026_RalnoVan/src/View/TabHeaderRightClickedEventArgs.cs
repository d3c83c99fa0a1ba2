using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
    /// <summary>
    /// The tab page whose header was right-clicked and the click location, relative to the tab control.
    /// </summary>
    public sealed class TabHeaderRightClickedEventArgs : EventArgs
    {
        public TabHeaderRightClickedEventArgs(TabPage clickedTab, Point location)
        {
            this.ClickedTab = clickedTab;
            this.Location = location;
        }

        public TabPage ClickedTab { get; private set; }

        public Point Location { get; private set; }
    }
}
