using System;
using System.Windows;

namespace RalnoVan.InssiderPro.Resources
{
    /// <summary>
    /// Resource dictionary whose source follows the program's skin: it loads the current skin's source as soon as that
    /// is set (App.xaml), and again at each change of skin (App.ChangeSkin).
    /// </summary>
    public class SkinResourceDictionary : ResourceDictionary
    {
        private Uri _lightSource;
        private Uri _darkSource;

        public Uri LightSource
        {
            get { return _lightSource; }
            set { _lightSource = value; UpdateSource(); }
        }

        public Uri DarkSource
        {
            get { return _darkSource; }
            set { _darkSource = value; UpdateSource(); }
        }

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
