/*
 * Carries the PlayerState given to the constructor to event handlers; the private setter lets only
 * this class change it afterwards.
 */
using System;

namespace RalnoVan.View
{
    public partial class CommandChangedEventArgs : EventArgs
    {
        public CommandChangedEventArgs(PlayerState state)
        {
            this.ItsPlayerState = state;
        }
        private PlayerState theState;
        public PlayerState ItsPlayerState
        {
            get { return this.theState; }
            private set { this.theState = value; }
        }
    }
}
