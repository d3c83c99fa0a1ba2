using System.Windows.Forms;

namespace RalnoVan.View
{
    /// <summary>
    /// The form TraceColorsMenuItem raises: which trace's overlay box changed.
    /// </summary>
    public partial class TraceOverlayCheckedEventArgs
    {
        public TraceOverlayCheckedEventArgs(TraceType traceType, CheckState checkState) : this(checkState)
        {
            TraceType = traceType;
        }

        public TraceType TraceType { get; private set; }
    }
}
