using System.Drawing;

namespace RalnoVan.InterfererIdentifier
{
    /// <summary>
    /// Images of the interferer identifier tool. The pictures are missing, so each is a blank
    /// placeholder.
    /// </summary>
    internal static class ImageResources
    {
        internal static Image InterfererIdentifierOutline
        {
            get { return new Bitmap(48, 48); }
        }
    }
}
