using System.Collections.ObjectModel;
using System.Windows;

namespace RalnoVan.License.Windows.Views
{
    /// <summary>
    /// The registration window hands its dictionaries to the deactivation and proxy settings windows under an older
    /// name of their ItsCustomResourceDictionaries setter.
    /// </summary>
    internal static class LicenseWindowOlderNames
    {
        extension(DeactivationWindow window)
        {
            public void MergeResources(Collection<ResourceDictionary> dictionaries)
            {
                window.ItsCustomResourceDictionaries = dictionaries;
            }
        }

        extension(ProxySettingsWindow window)
        {
            public void MergeResources(Collection<ResourceDictionary> dictionaries)
            {
                window.ItsCustomResourceDictionaries = dictionaries;
            }
        }
    }
}
