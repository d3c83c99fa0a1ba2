/*
 * Carries an index, a text and a second index as event data for a tab selection; all three are set
 * once in the constructor and are read-only to handlers through private setters.
 */
using System;

namespace RalnoVan.View
{
    public sealed class TabSelectedEventArgs : EventArgs
    {
        private int myBogusIndex;
        private int mySelectedIndex;
        private string mySelectedText;

        /// <summary>
        /// Arguments come in the order index, text, BogusIndex, which differs from the order the
        /// properties are declared in; t is not checked, so handlers may get a null SelectedText.
        /// </summary>
        public TabSelectedEventArgs(int i, string t, int s)
        {
            this.SelectedIndex = i;
            this.SelectedText = t;
            this.BogusIndex = s;
        }

        public int BogusIndex
        {
            get
            {
                return myBogusIndex;
            }
            private set
            {
                myBogusIndex = value;
            }
        }

        public int SelectedIndex
        {
            get
            {
                return mySelectedIndex;
            }
            private set
            {
                mySelectedIndex = value;
            }
        }

        public string SelectedText
        {
            get
            {
                return mySelectedText;
            }
            private set
            {
                mySelectedText = value;
            }
        }
    }
}
