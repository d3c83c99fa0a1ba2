using System.Windows.Forms;

namespace RalnoVan.View
{
    public partial class CustomTabControl
    {
        /// <summary>The control's tab pages, as a collection that can redraw the tab strip.</summary>
        public TabCollection Tabs => new TabCollection(this);

        /// <summary>
        /// The tab pages of a <see cref="CustomTabControl"/> (the control's own page collection) that can
        /// also have the control redraw its tabs.
        /// </summary>
        public sealed class TabCollection : TabPageCollection
        {
            private readonly CustomTabControl _owner;

            public TabCollection(CustomTabControl owner) : base(owner)
            {
                _owner = owner;
            }

            /// <summary>Redraws the tab strip now (after pages were added, removed or renamed).</summary>
            public void Refresh()
            {
                _owner.Refresh();
            }
        }
    }
}
