/*
 * Carries a PlayerState to event handlers; the constructor sets it once and MyPlayerState only
 * exposes it for reading afterwards.
 */
using System;

namespace RalnoVan.Controller {
    public sealed class CommandChangedEventArgs : EventArgs {
        private PlayerState _playerState;
        public CommandChangedEventArgs(PlayerState state) {
            MyPlayerState = state;
        }

        public PlayerState MyPlayerState {
            get {
                return _playerState;
            }
            private set {
                _playerState = value;
            }
        }
    }
}
