using RalnoVan.View;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Base of the controllers that draw lines over time (026's WifiGraphController): the lines it
    /// hands its view and the line it is building.
    /// </summary>
    public abstract class TimeGraphController
    {
        protected TimeGraphLines ItsTimeGraphLines { get; set; }

        protected TimeGraphLines.TimeGraphLine ItsTimeGraphLine { get; set; }
    }
}
