using System;
using System.ComponentModel.Composition;
using Foundation;
using Newtonsoft.Json;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Infrastructure.Mac.Services
{
    public partial class SettingsAccessor
    {
        static SettingsAccessor()
        {
            _syncLock = new object();
        }

        [ImportingConstructor]
        public SettingsAccessor(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The user's value (or the registered default) of the key; the type's default when there
        /// is none. Values are kept in the user defaults as JSON, registered defaults as plist values.
        /// </summary>
        public T ReadDefaultSetting<T>(string key)
        {
            lock (_syncLock)
            {
                var value = NSUserDefaults.StandardUserDefaults[key];
                if (value == null)
                {
                    return default(T);
                }
                var number = value as NSNumber;
                if (number != null)
                {
                    return typeof(T) == typeof(bool)
                        ? (T)(object)number.BoolValue
                        : (T)Convert.ChangeType(number.ToString(), Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                }
                string text = value.ToString();
                try
                {
                    return JsonConvert.DeserializeObject<T>(text);
                }
                catch (JsonException)
                {
                    return (T)Convert.ChangeType(text, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Stores the value, then announces the key's old and new value (as the Windows settings
        /// accessor does) to the parts that follow the setting.
        /// </summary>
        public void WriteDefaultSetting<T>(string key, T value)
        {
            T oldValue;
            lock (_syncLock)
            {
                oldValue = ReadDefaultSetting<T>(key);
                NSUserDefaults.StandardUserDefaults.SetString(JsonConvert.SerializeObject(value), key);
                NSUserDefaults.StandardUserDefaults.Synchronize();
            }
            _eventAggregator.GetEvent<AppSettingUpdatedEvent<T>>().Publish(new AppSetting<T>(key, oldValue, value));
        }

        public void Dispose()
        {
            lock (_syncLock)
            {
                NSUserDefaults.StandardUserDefaults.Synchronize();
            }
        }
    }
}
