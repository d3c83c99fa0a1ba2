using System;
using System.Windows;

namespace RalnoVan.Monolith.Windows.Resources
{
    /// <summary>
    /// Resource dictionary that supports setting up a skin dynamically.
    /// </summary>
    public class SkinResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// Setting these only stores the URI; it does not by itself change the dictionary's Source.
        /// </summary>
        private Uri _lightSource;
        private Uri _darkSource;

        public Uri LightSource { get => _lightSource; set => _lightSource = value; }

        public Uri DarkSource { get => _darkSource; set => _darkSource = value; }
    }
}
