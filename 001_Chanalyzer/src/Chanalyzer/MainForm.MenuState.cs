namespace Chanalyzer
{
    public partial class MainForm
    {
        /// <summary>
        /// Joins the two generations of the menu update. The true calls come at start-up (after
        /// the main menu is built) and when a menu command resets the analyzer; the start-up work
        /// calls UpdateMenuState2, which sets the start-up items and the acquisition state. The
        /// false calls follow a session being played or switched, which UpdateMenuState (the
        /// playback menus) serves.
        /// </summary>
        private void UpdateMenuState(bool startup)
        {
            if (startup)
            {
                UpdateMenuState2();
            }
            else
            {
                UpdateMenuState();
            }
        }
    }
}
