namespace RalnoVan.View
{
    using System.Drawing;

    /// <summary>
    /// The form TraceColorsMenuItem raises: which trace the colour was picked for.
    /// </summary>
    public partial class TraceColorSelectedEventArgs
    {
        public TraceColorSelectedEventArgs(TraceType traceType, Color selectedColor) : this(selectedColor)
        {
            this.TraceType = traceType;
        }

        public TraceType TraceType { get; private set; }
    }
}
