using System;
using System.Linq;
using RalnoVan.Infrastructure.Interfaces;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics;

namespace RalnoVan.Resources
{
    /// <summary>
    /// This class implements the <see cref="IAppSettingsAccessor"/> interface and implements the logic for reading and writing to the application settings file.
    /// </summary>
    [Export(typeof(IAppSettingsAccessor))]
    [Export(typeof(SettingsAccessor))]
    public partial class SettingsAccessor : IAppSettingsAccessor, IDisposable
    {
        /// <summary>
        /// Must exist as a bool user setting; if missing, the read yields false and no upgrade
        /// runs.
        /// </summary>
        private const string SETTINGS_UPGRADE_REQUIRED_KEY = "settingsUpgradeRequired";

        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingsAccessor()
        {
            // Upgrade if needed.
            Upgrade();
        }

        /// <summary>
        /// Upgrade user application settings from a previous version of the application, if
        /// an upgrade is required. 
        /// </summary>
        private void Upgrade()
        {
            // Should we upgrade?
            bool shouldUpgrade = ReadDefaultSetting<bool>(SETTINGS_UPGRADE_REQUIRED_KEY);
            // The flag is cleared in the finally below, so this path runs at most once per stored
            // settings file.
            if (!shouldUpgrade)
                return;

            try
            {
                // This will merely copy the settings from the previous version. 
                Properties.Settings.Default.Upgrade();
                // Both stores are upgraded together so the fallback store stays in step with the
                // primary one.
                RalnoVan.Chrome.Properties.Settings.Default.Upgrade();
            } 
            catch (ConfigurationException)
            {
                // Do nothing. We don't know what version of the application this is being upgraded from.
            }
            finally
            {
                // Prevent future calls to upgrade.
                WriteDefaultSetting(SETTINGS_UPGRADE_REQUIRED_KEY, false);
                // Saved explicitly so the cleared flag persists even if the process exits before
                // Dispose.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Returns the value of the specified setting or <c>default(T)</c> if the given setting was not found
        /// or could not be deserialized correctly.
        /// </summary>
        /// <typeparam name="T"> Type of the setting being requested. </typeparam>
        /// <param name="key"> The name of the setting being read. </param>
        /// <returns> The value of the %setting or <c>default(T)</c> on failure. </returns>
        public T ReadDefaultSetting<T>(string key) 
        {
            // Every failure path except a missing key leaves this as default(T), so callers cannot
            // tell a stored default from a failed read.
            var result = default(T);

            try
            {
                // A null stored value unboxes to default(T) for reference types but throws
                // NullReferenceException for value types, which is not caught here.
                result = (T)Properties.Settings.Default[key];
            }
            catch(ConfigurationException e)
            {
                Trace.TraceError("Unable to parse configuration file: {0}", e.Message);
            }
            catch (SettingsPropertyNotFoundException)
            {
                // Only a missing key falls through to the second store; parse, read-only and type
                // errors stop at the first store.
                result = TryReadSettingFromChromeSettings<T>(key);
            }
            catch (SettingsPropertyIsReadOnlyException e)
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
        /// Returns the value of the specified setting or <c>default(T)</c> if the given setting was not found
        /// or could not be deserialized correctly.
        /// </summary>
        /// <typeparam name="T"> Type of the setting being requested. </typeparam>
        /// <param name="key"> The name of the setting being read. </param>
        /// <returns> The value of the %setting or <c>default(T)</c> on failure. </returns>
        private T TryReadSettingFromChromeSettings<T>(string key)
        {
            // Returned unchanged when the key is absent here too, so a key in neither store reads
            // as default(T).
            var result = default(T);

            try
            {
                // A stored value of another type throws InvalidCastException from this cast, which
                // none of these handlers catch.
                result = (T)RalnoVan.Chrome.Properties.Settings.Default[key];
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

            return result;
        }

        /// <summary>
        /// Stores the given value with the given key in the application settings. If the key is not found there,
        /// the value is stored in the shared chrome settings instead.
        /// </summary>
        /// <typeparam name="T"> Type of the setting being saved. </typeparam>
        /// <param name="key"> Name of the setting to save. </param>
        /// <param name="value"> Value of the setting to save. </param>
        public void WriteDefaultSetting<T>(string key, T value)
        {
            try
            {
                // Assigning a value of the wrong type raises SettingsPropertyWrongTypeException,
                // which is logged and nothing is stored.
                Properties.Settings.Default[key] = value;
                // Saved on every write, so values persist even without Dispose; writing many keys
                // rewrites the file each time.
                Properties.Settings.Default.Save();
            }
            catch (ConfigurationException e)
            {
                Trace.TraceError("Unable to parse configuration file: {0}", e.Message);
            }
            catch (SettingsPropertyNotFoundException)
            {
                // The key is absent from the primary store, so the value goes to the second store
                // instead of being dropped.
                TryWriteSettingToChromeSettings(key, value);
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

        /// <summary>
        /// Stores the given value with the given key in the shared chrome settings.
        /// </summary>
        /// <typeparam name="T"> Type of the setting being saved. </typeparam>
        /// <param name="key"> Name of the setting to save. </param>
        /// <param name="value"> Value of the setting to save. </param>
        public void TryWriteSettingToChromeSettings<T>(string key, T value)
        {
            try
            {
                // Writes here only succeed for keys declared in this store; unknown keys are
                // logged and discarded.
                RalnoVan.Chrome.Properties.Settings.Default[key] = value;
                RalnoVan.Chrome.Properties.Settings.Default.Save();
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

        /// <summary>
        /// Implements the <see cref="IDisposable.Dispose"/> method to ensure that
        /// the current settings are saved before exiting the application. 
        /// </summary>
        public void Dispose()
        {
            // Save settings.
            Properties.Settings.Default.Save();
            // Both stores are saved because writes may have landed in either one.
            RalnoVan.Chrome.Properties.Settings.Default.Save();
        }
    }
}
