/*
 * Resource dictionary whose Source points at either a light or a dark dictionary URI, chosen by
 * comparing App.Skin with Skin.Light at the moment each URI property is set. The two URIs can be
 * assigned in any order, and only the one matching the current skin is loaded.
 */
using System;
using System.Windows;
using WPFLocalizeExtension.Engine;
namespace RalnoVan.Monolith.Windows.Resources
{
    public partial class SkinResourceDictionary : ResourceDictionary
    {
        private Uri _lightSource;
        private Uri _darkSource;

        public Uri LightSource
        {
            get { return _lightSource; }
            set
            {
                _lightSource = value;
                // The URI for the inactive skin is stored but not loaded, so its getter still
                // returns it.
                if (IsLightColor)
                {
                    Source = _lightSource;
                }
            }
        }

        public Uri DarkSource
        {
            get { return _darkSource; }
            set
            {
                _darkSource = value;
                if (!IsLightColor)
                {
                    Source = _darkSource;
                }
            }
        }

        /// <summary>
        /// The program's skin (App.Skin) is the light one.
        /// </summary>
        private static bool IsLightColor => App.Skin == Skin.Light;
    }
}
