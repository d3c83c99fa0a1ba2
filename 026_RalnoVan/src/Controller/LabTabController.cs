using RalnoVan.View;

namespace RalnoVan.Controller
{
    /// <summary>
    /// The controller of the Lab tab, created once by the container and held by the main form: it makes
    /// the tab's view (the hardware configuration, which attaches itself to its controller as the
    /// hardware tool strip).
    /// </summary>
    public class LabTabController
    {
        public LabTabController(LabView labView)
        {
            ItsView = labView;
        }

        /// <summary>The Lab tab's view.</summary>
        public LabView ItsView { get; }
    }
}
