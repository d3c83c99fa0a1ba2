using System.Windows.Forms;

namespace RalnoVan.View
{
    public partial class CustomTabControl
    {
        /// <summary>
        /// The tab page at index; an index out of range throws ArgumentOutOfRangeException.
        /// </summary>
        public Control GetTab(int index)
        {
            return TabPages[index];
        }
    }
}
