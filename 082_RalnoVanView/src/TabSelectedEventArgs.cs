/*
 * Carries the index and text of a selected tab, plus a second integer named BogusIndex, as
 * read-only data for an event. All three values are set once in the constructor and exposed
 * through getters whose setters are private.
 */
using System;

namespace RalnoVan.View
{
    public class TabSelectedEventArgs : EventArgs
    {
        #region Variables

        private int itsBogusIndex;
        private int itsSelectedIndex;
        private String itsSelectedText;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new TabSelectedEventArgs object
        /// </summary>
        public TabSelectedEventArgs(int i, String t, int s)
        {
            // Arguments map by position: i becomes SelectedIndex, t becomes SelectedText and the
            // third argument s becomes BogusIndex, so callers pass the text before the second
            // index.
            SelectedIndex = i;
            SelectedText = t;
            BogusIndex = s;
        }

        #endregion

        #region Variable Access Methods

        /// <summary>
        /// Accesses itsBogusIndex
        /// </summary>
        public int BogusIndex
        {
            get { return itsBogusIndex; }
            private set { itsBogusIndex = value; }
        }

        /// <summary>
        /// Accesses itsSelectedIndex
        /// </summary>
        public int SelectedIndex
        {
            get { return itsSelectedIndex; }
            private set { itsSelectedIndex = value; }
        }

        /// <summary>
        /// Accesses itsSelectedText
        /// </summary>
        public String SelectedText
        {
            get { return itsSelectedText; }
            private set { itsSelectedText = value; }
        }

        #endregion
    }
}
