using System.Drawing;

namespace RalnoVan.Filters.Views
{
    /// <summary>
    /// Images of the filter controls, not in this code base: blank placeholders.
    /// </summary>
    internal static class Icons
    {
        public static Image DropDownArrow => new Bitmap(16, 16);
    }
}
