using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Security;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Interfaces;
using Microsoft.Win32;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Exported to MEF under IRegistryIO. Every method swallows the expected registry exceptions,
    /// so callers see a null read or a silent no-op instead of an error.
    /// </summary>
    [Export(typeof(IRegistryIO))]
    public class RegistryIO : IRegistryIO
    {
        /// <summary>Reads a specific value from the registry.</summary>
        /// <remarks>If the value type is DWORD, this returns a string containing a decimal representation of that DWORD</remarks>
        /// <param name="regPath">The registry path (e.g. @"SOFTWARE\RalnoVan\KickstartHC\0.9.4.0")</param>
        /// <param name="key">The key for the value you wish to read (e.g. "Path")</param>
        /// <param name="registryType">The registry type.</param>
        /// <returns>A string containing the value associated with key, or null if it is not found or cannot be read.</returns>
        public string ReadFromRegistry(string regPath, string key, RegistryType registryType = RegistryType.CurrentUser)
        {
            try
            {
                // Stays null for any RegistryType other than Local or Roaming, which then reads as
                // "not found".
                RegistryKey regKey = null;
                // Local maps to the machine-wide hive and Roaming to the current user's hive.
                if (registryType == RegistryType.LocalMachine)
                    regKey = Registry.LocalMachine.OpenSubKey(regPath);
                else if (registryType == RegistryType.CurrentUser)
                    regKey = Registry.CurrentUser.OpenSubKey(regPath);
                // A missing subkey yields null from OpenSubKey rather than an exception.
                if (regKey == null) return null;

                object value = regKey.GetValue(key);
                if (value == null) return null;
                // ToString turns non-string values into text, e.g. a DWORD of 42 becomes "42".
                return value.ToString();
            }
            catch (SecurityException)
            {
                return null;
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>Writes a specific value to the registry.</summary>
        /// <param name="regPath">The registry path (e.g. @"SOFTWARE\RalnoVan\KickstartHC\0.9.4.0")</param>
        /// <param name="key">The key for the value you wish to write (e.g. "Path")</param>
        /// <param name="value">The value you wish to save to the registry (e.g. "C:\Path\To\MyFile.ext")</param>
        /// <param name="registryType">The registry type.</param>
        public void WriteToRegistry(string regPath, string key, string value, RegistryType registryType = RegistryType.CurrentUser)
        {
            try
            {
                // Stays null for an unrecognised RegistryType, making the write a no-op.
                RegistryKey regKey = null;
                if (registryType == RegistryType.LocalMachine)
                    regKey = Registry.LocalMachine.CreateSubKey(regPath);
                else if (registryType == RegistryType.CurrentUser)
                    regKey = Registry.CurrentUser.CreateSubKey(regPath);
                if (regKey == null) return;

                // A string argument is stored as a string value, replacing any earlier value of
                // another kind under the same name.
                regKey.SetValue(key, value);
            }
            catch (SecurityException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (IOException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Removes the subkey and everything beneath it. A missing path, or a type other than Local
        /// or Roaming, leaves the registry unchanged without reporting it.
        /// </summary>
        public void DeleteRegistryEntry(string regPath, RegistryType registryType = RegistryType.CurrentUser)
        {
            try
            {
                if(registryType == RegistryType.LocalMachine)
                    Registry.LocalMachine.DeleteSubKeyTree(regPath);
                else if(registryType == RegistryType.CurrentUser)
                    Registry.CurrentUser.DeleteSubKeyTree(regPath);
            }
            catch (SecurityException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (IOException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
