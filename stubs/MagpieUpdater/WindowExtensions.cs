// Stand-in for MagpieUpdater (not served by any registry here): helpers for the updater's WPF windows.
using System;
using System.Windows;
using System.Windows.Interop;

namespace MagpieUpdater.Views
{
    public static class WindowExtensions
    {
        /// <summary>Puts the resource dictionary at <paramref name="source"/> into the window's resources under <paramref name="key"/>.</summary>
        public static void AddCustomResource(this Window window, string key, string source)
        {
            window.Resources[key] = new ResourceDictionary { Source = new Uri(source, UriKind.RelativeOrAbsolute) };
        }

        /// <summary>
        /// Makes the Windows Forms window the owner of the WPF window: the given form, or when it is
        /// null the most recently opened form. Without any open form the window keeps no owner.
        /// </summary>
        public static void SetOwnerToTopMostWinForm(this Window window, System.Windows.Forms.Form form)
        {
            var openForms = System.Windows.Forms.Application.OpenForms;
            var owner = form ?? (openForms.Count > 0 ? openForms[openForms.Count - 1] : null);
            if (owner != null)
                new WindowInteropHelper(window).Owner = owner.Handle;
        }
    }
}
