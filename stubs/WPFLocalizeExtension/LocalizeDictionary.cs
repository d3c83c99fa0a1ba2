// Stand-in for WPFLocalizeExtension (not served by any registry here): looks "Assembly:Dictionary:Key" up in the .resources embedded in loaded assemblies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace WPFLocalizeExtension.Engine
{
    /// <summary>
    /// Finds localized values. A dictionary "Dict" of assembly "Asm" is the embedded resource
    /// "Asm.Dict.resources", searched first in the loaded assembly named Asm and then in any
    /// loaded assembly (the project builds several original assemblies into one).
    /// </summary>
    public class LocalizeDictionary
    {
        private readonly Dictionary<string, ResourceManager> _managers = new Dictionary<string, ResourceManager>();

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>The value of the key, or null when no loaded assembly holds it.</summary>
        public object GetLocalizedObject(string source, string dictionary, string key, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(dictionary) || string.IsNullOrEmpty(key))
            {
                return null;
            }

            ResourceManager manager = FindManager(source, dictionary);
            if (manager == null)
            {
                return null;
            }

            try
            {
                return manager.GetObject(key, culture ?? Culture);
            }
            catch (MissingManifestResourceException)
            {
                return null;
            }
        }

        private ResourceManager FindManager(string source, string dictionary)
        {
            string id = (source ?? string.Empty) + ":" + dictionary;
            lock (_managers)
            {
                ResourceManager manager;
                if (_managers.TryGetValue(id, out manager))
                {
                    return manager;
                }

                manager = CreateManager(source, dictionary);
                if (manager != null)
                {
                    _managers[id] = manager;
                }

                return manager;
            }
        }

        private static ResourceManager CreateManager(string source, string dictionary)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
            IEnumerable<Assembly> ordered = assemblies
                .Where(a => a.GetName().Name == source)
                .Concat(assemblies.Where(a => a.GetName().Name != source));
            foreach (Assembly assembly in ordered)
            {
                string[] names;
                try
                {
                    names = assembly.GetManifestResourceNames();
                }
                catch (NotSupportedException)
                {
                    continue;
                }

                string found;
                if (string.IsNullOrEmpty(source))
                {
                    found = names.FirstOrDefault(n => n.EndsWith("." + dictionary + ".resources", StringComparison.Ordinal));
                }
                else
                {
                    string wanted = source + "." + dictionary + ".resources";
                    found = names.Contains(wanted) ? wanted : null;
                }

                if (found != null)
                {
                    return new ResourceManager(found.Substring(0, found.Length - ".resources".Length), assembly);
                }
            }

            return null;
        }
    }
}
