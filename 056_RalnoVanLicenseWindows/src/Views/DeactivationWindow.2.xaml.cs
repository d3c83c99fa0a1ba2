using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using RalnoVan.Infrastructure.Windows.Interfaces;

namespace RalnoVan.License.Windows.Views
{
    /// <summary>
    /// This class provides view logic for the <see cref="DeactivationWindow"/>
    /// </summary>
    public partial class DeactivationWindow : Window
    {
        /// <summary>
        /// Gets/sets a bool indicating whether deactivation has been successfully completed
        /// </summary>

        public static readonly DependencyProperty DeactivationCompletedProperty = DependencyProperty.Register("DeactivationCompleted", typeof(bool), typeof(DeactivationWindow));
        /// <summary>
        /// A dependency property so bindings and triggers can observe it. It defaults to false
        /// until deactivation completes.
        /// </summary>
        public bool DeactivationCompleted
        {
            get { return (bool)GetValue(DeactivationCompletedProperty); }
            set { SetValue(DeactivationCompletedProperty, value); }
        }

        bool _closing;

        /// <summary>
        /// Sets custom dictionary files for this view
        /// </summary>
        public Collection<ResourceDictionary> ItsCustomResourceDictionaries
        {
            set
            {
                // A null collection is ignored and leaves the current merged dictionaries
                // unchanged.
                if (value != null)
                {
                    foreach (var uriString in value)
                    {
                        // Only each dictionary's Source is used, taken as a relative URI. A
                        // dictionary without a Source throws here, and the dictionary passed in is
                        // not merged itself.
                        var uriSource = new Uri(uriString.Source.ToString(), UriKind.Relative);
                        if (!Resources.MergedDictionaries.Contains(Application.LoadComponent(uriSource) as ResourceDictionary))
                            Resources.MergedDictionaries.Add(Application.LoadComponent(uriSource) as ResourceDictionary);
                    }
                }
            }
        }
    }
}
