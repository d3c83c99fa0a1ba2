using System.Drawing.Drawing2D;

namespace RalnoVan.Chrome
{
    public static partial class ColorCalculator
    {
        /// <summary>
        /// The key-colour gradient of a scheme, for KeyColors after a theme switch. A scheme that sets
        /// no gradient gives the default (empty) blend, as KeyColors starts with.
        /// </summary>
        public static ColorBlend GetKeyColors(AbstractColorScheme scheme)
        {
            return scheme?.ItsKeyColors ?? StyleProvider.Palette.KeyColors();
        }
    }
}
