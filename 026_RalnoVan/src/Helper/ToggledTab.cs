/*
 * Pairs a WinForms TabPage with its fixed position in the full tab list. The page can then be
 * removed and later put back in the same place, whichever tabs are shown at the moment.
 */
using System.Windows.Forms;

namespace RalnoVan.Helper
{
    public class ToggledTab
    {
        #region Properties
        /// <summary>
        /// The place of the tabpage within the built-in List index, regardless of the currently-allowed tabs.
        /// </summary>
        public int ItsTabIndex { get; set; }

        /// <summary>
        /// The tab page that is toggl-able.
        /// </summary>
        public TabPage ItsTabPage { get; set; }

        #endregion

        #region cTor        
        public ToggledTab(TabPage tab, int index)
        {
            ItsTabIndex = index;
            ItsTabPage = tab;
        }
        #endregion

        /// <summary>
        /// Converts the tabpage to a string name or indicates it is null.
        /// </summary>
        /// <returns>Name of tab page or "empty string".</returns>
        public override string ToString()
        {
            // ToString returns the page's Name, or an empty string when there is no page, so lists
            // that show this object never display a null.
            if (ItsTabPage == null)
            {
                return string.Empty;
            }
            return ItsTabPage.Name;
        }
    }
}
