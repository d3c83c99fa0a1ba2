using System;
using System.Windows;

namespace RalnoVan.Monolith.Windows.Resources
{
    /// <summary>
    ///     Will allow a swap of skins dynamically at run time or design time.
    /// </summary>
    public class SkinResourceDictionary : ResourceDictionary
    {
        /// <summary>
        /// These backing fields are not read by the shown auto-properties.
        /// </summary>
        private Uri _lightSource;
        private Uri _darkSource;

        /// <summary>
        /// Skin source used for the light theme.
        /// </summary>
        public Uri LightSource { get; set; }
        public Uri DarkSource { get; set; }
    }
}
