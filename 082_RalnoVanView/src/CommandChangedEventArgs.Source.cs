namespace RalnoVan.View
{
    public partial class CommandChangedEventArgs
    {
        /// <summary>
        /// Names the control that asked for the state; PlaybackInteractionLogger logs it with the state.
        /// </summary>
        public CommandChangedEventArgs(PlayerState state, string source)
            : this(state)
        {
            this.ItsSource = source;
        }

        public string ItsSource { get; private set; }
    }
}
