/*
 * Code-behind state for the proxy settings window: a bindable Password dependency property, a
 * closing flag and a write-only setter that merges caller-supplied resource dictionaries into the
 * window's own resources.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Logging.LogItems;
using RalnoVan.Infrastructure.Windows.Interfaces;

using RalnoVan.LicenseModule.Services;
using RalnoVan.Infrastructure.Logging;

namespace RalnoVan.License.Windows.Views
{
    /// <summary>
    /// This class provides view logic for the <see cref="ProxySettingsWindow"/>
    /// </summary>
    public partial class ProxySettingsWindow : Window
    {

        /// <summary>
        /// Gets/sets the proxy password
        /// </summary>

        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(ProxySettingsWindow));
        /// <summary>
        /// CLR wrapper over PasswordProperty, so XAML bindings and code share one stored value. It
        /// is registered without metadata, so it reads null until set.
        /// </summary>
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        bool _closing;

        /// <summary>
        /// Sets custom dictionary files for this view
        /// </summary>
        public Collection<ResourceDictionary> ItsCustomResourceDictionaries
        {
            // There is no getter, so the collection can be set from XAML or code but never read
            // back.
            set
            {
                // A null collection leaves the resources unchanged.
                if (value != null)
                {
                    foreach (var uriString in value)
                    {
                        // Each Source is turned back into a relative URI; an absolute Source
                        // string makes this constructor throw.
                        var uriSource = new Uri(uriString.Source.ToString(), UriKind.Relative);
                        // The dictionary is merged only when the loaded object is not already in
                        // the merged list.
                        if (!Resources.MergedDictionaries.Contains(Application.LoadComponent(uriSource) as ResourceDictionary))
                            Resources.MergedDictionaries.Add(Application.LoadComponent(uriSource) as ResourceDictionary);
                    }
                }
            }
        }

    }
}
