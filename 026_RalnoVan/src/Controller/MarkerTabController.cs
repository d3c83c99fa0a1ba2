namespace RalnoVan.Controller
{
    /// <summary>
    /// The controller of the Markers tab, created once by the container and held by the main form; the form
    /// calls no member of it yet (its view is not joined).
    /// </summary>
    public class MarkerTabController
    {
    }
}
