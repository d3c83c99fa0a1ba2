/*
 * Resource dictionary that loads its Source from the DarkSource URI. Setting either URI property
 * reruns UpdateSource, so LightSource only triggers a recheck and never becomes the Source itself.
 */
using System;
using System.Windows;

namespace RalnoVan.Inssider.Windows.Resources
{
    public class SkinResourceDictionary : ResourceDictionary
    {
        private Uri _themeSource;
        private Uri _defaultSource;
        public Uri LightSource
        {
            get { return _themeSource; }
            set
            {
                _themeSource = value;
                UpdateSource();
            }
        }

        public Uri DarkSource
        {
            get { return _defaultSource; }
            set
            {
                _defaultSource = value;
                UpdateSource();
            }
        }

        public void UpdateSource()
        {
            Uri source;
            source = DarkSource;
            // Skipping a null or unchanged URI avoids clearing or reloading the dictionary's
            // resources.
            if (source != null && Source != source)
            {
                Source = source;
            }
        }
    }
}
