/*
 * Toggles one shared panel to signal busy work: ShowWorkingScreen hides the panel and sets a wait
 * cursor, and HideWorkingScreen restores both. Until ItsDefaultPanel is assigned, both calls do
 * nothing.
 */
using System.Windows.Forms;

namespace RalnoVan.View
{
    public static class WorkingScreenController
    {
        /// <summary>
        /// .See HideWorkingScreen
        /// .See ShowWorkingScreen
        /// </summary>
        private static Panel _itsDefaultPanel;

        /// <summary>
        /// Default panel to hide to show WorkingScreen
        /// </summary>
        public static Panel ItsDefaultPanel
        {
            get { return WorkingScreenController._itsDefaultPanel; }
            // Assigning replaces the previous panel without restoring its visibility or cursor.
            set { WorkingScreenController._itsDefaultPanel = value; }
        }

        public static void HideWorkingScreen()
        {
            if (ItsDefaultPanel != null)
            {
                ItsDefaultPanel.Visible = true;
                ItsDefaultPanel.Cursor = Cursors.Default;
            }
        }

        public static void ShowWorkingScreen()
        {
            if (ItsDefaultPanel != null)
            {
                // The wait cursor is set on the panel that is being hidden.
                ItsDefaultPanel.Visible = false;
                ItsDefaultPanel.Cursor = Cursors.WaitCursor;
            }
        }
    }
}
