/*
 * Carries the overlay check box's CheckState to TraceOverlayCheckedEvent subscribers. The
 * constructor stores it through the public setter, which handlers can also overwrite.
 */
using System;
using System.Windows.Forms;

namespace RalnoVan.View
{
    public partial class TraceOverlayCheckedEventArgs : EventArgs
    {

        private CheckState itsOverlayCheckState;

        public TraceOverlayCheckedEventArgs(CheckState checkState)
        {
            ItsOverlayCheckState = checkState;
        }

        public CheckState ItsOverlayCheckState
        {
            get { return itsOverlayCheckState; }
            set { itsOverlayCheckState = value; }
        }

    }
}
