using System;
using System.Windows;

namespace RalnoVan.InssiderPro.Resources
{
    /// <summary>
    /// Resource dictionary whose source follows the program's skin.
    /// </summary>
    public class SkinResourceDictionary : ResourceDictionary
    {
        public Uri LightSource { get; set; }

        public Uri DarkSource { get; set; }

        /// <summary>
        /// Loads the source of the current skin, when one is set for it.
        /// </summary>
        public void UpdateSource()
        {
            var source = App.Skin == Skin.Dark ? DarkSource : LightSource;
            if (source != null)
            {
                Source = source;
            }
        }
    }
}
