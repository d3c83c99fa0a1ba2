// Stand-in for WPFLocalizeExtension (not served by any registry here): looks "Assembly:Dictionary:Key" up in the .resources embedded in loaded assemblies.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;

[assembly: XmlnsDefinition("http://wpflocalizeextension.codeplex.com", "WPFLocalizeExtension.Extensions")]
[assembly: XmlnsPrefix("http://wpflocalizeextension.codeplex.com", "lex")]

namespace WPFLocalizeExtension.Extensions
{
    /// <summary>
    /// A localized value by key: "Assembly:Dictionary:Key" (with more parts the last one is the
    /// key) or "Dictionary:Key". A bound property gets the value again whenever the key changes.
    /// </summary>
    public class LocExtension : MarkupExtension
    {
        private string _key;
        private DependencyObject _target;
        private PropertyInfo _targetProperty;

        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            _key = key;
        }

        public string Key
        {
            get { return _key; }
            set
            {
                _key = value;
                UpdateTarget();
            }
        }

        /// <summary>The same identifier as Key.</summary>
        public string ResourceIdentifier
        {
            get { return Key; }
            set { Key = value; }
        }

        /// <summary>True when the key was found and holds a TValue; otherwise the value is default.</summary>
        public bool ResolveLocalizedValue<TValue>(out TValue resolvedValue)
        {
            object value = Lookup(_key);
            if (value is TValue)
            {
                resolvedValue = (TValue)value;
                return true;
            }

            resolvedValue = default(TValue);
            return false;
        }

        /// <summary>Binds a CLR property of the target (a PropertyInfo) to this key.</summary>
        public bool SetBinding(DependencyObject targetObject, object targetProperty)
        {
            var property = targetProperty as PropertyInfo;
            if (targetObject == null || property == null)
            {
                return false;
            }

            _target = targetObject;
            _targetProperty = property;
            UpdateTarget();
            return true;
        }

        /// <summary>In markup: the value, or the key itself when it is not found.</summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Lookup(_key) ?? _key;
        }

        private void UpdateTarget()
        {
            if (_target == null || string.IsNullOrEmpty(_key))
            {
                return;
            }

            object value = Lookup(_key);
            if (value == null || _targetProperty.PropertyType.IsInstanceOfType(value))
            {
                _targetProperty.SetValue(_target, value, null);
            }
        }

        private static object Lookup(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            string[] parts = key.Split(':');
            if (parts.Length < 2)
            {
                return null;
            }

            string assembly = parts.Length >= 3 ? parts[0] : null;
            string dictionary = parts.Length >= 3 ? parts[1] : parts[0];
            string name = parts[parts.Length - 1];
            LocalizeDictionary dictionaries = LocalizeDictionary.Instance;
            return dictionaries.GetLocalizedObject(assembly, dictionary, name, dictionaries.Culture);
        }
    }

    /// <summary>An element that stands in a view for a localized text.</summary>
    public class LocProxy : FrameworkElement
    {
    }
}
