using System.Configuration;
using System.Diagnostics;

namespace RalnoVan.Winssider.Services
{
    using Settings = RalnoVan.Infrastructure.Properties.Settings;

    public partial class SettingsAccessor
    {
        /// <summary>
        /// The stored value of the key, or <c>default(T)</c> when the settings do not hold it or cannot read it.
        /// </summary>
        public T ReadDefaultSetting<T>(string key)
        {
            var result = default(T);

            try
            {
                result = (T)Settings.Default[key];
            }
            catch (ConfigurationException e)
            {
                Trace.TraceError("Unable to parse configuration file: {0}", e.Message);
            }
            catch (SettingsPropertyNotFoundException e)
            {
                Trace.TraceError(e.Message);
            }
            catch (SettingsPropertyWrongTypeException e)
            {
                Trace.TraceError(e.Message);
            }

            return result;
        }

        /// <summary>
        /// Stores the value under the key and persists the settings; a key the settings do not hold is logged and
        /// nothing is stored.
        /// </summary>
        public void WriteDefaultSetting<T>(string key, T value)
        {
            try
            {
                Settings.Default[key] = value;
                PersistSettings();
            }
            catch (ConfigurationException e)
            {
                Trace.TraceError("Unable to parse configuration file: {0}", e.Message);
            }
            catch (SettingsPropertyNotFoundException e)
            {
                Trace.TraceError(e.Message);
            }
            catch (SettingsPropertyIsReadOnlyException e)
            {
                Trace.TraceError(e.Message);
            }
            catch (SettingsPropertyWrongTypeException e)
            {
                Trace.TraceError(e.Message);
            }
        }
    }
}
