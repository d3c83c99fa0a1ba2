using System.Drawing.Drawing2D;

namespace RalnoVan.Chrome
{
    public partial class StyleProvider
    {
        /// <summary>
        /// The default key-colour gradient that ColorCalculator reads once. This code base declares
        /// its colours nowhere, so it is an empty blend; a caller that wants colours hands in a
        /// scheme's ItsKeyColors.
        /// </summary>
        public static class Palette
        {
            public static ColorBlend KeyColors()
            {
                return new ColorBlend();
            }
        }
    }
}
