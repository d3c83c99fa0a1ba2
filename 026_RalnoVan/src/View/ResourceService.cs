/*
 * Wraps one ResourceManager over the embedded RalnoVan.View.Resources_Instance resources, which
 * Initialize creates from the executing assembly and stores in a static field. GetBitmap and
 * GetString both read that field, so calling either before Initialize dereferences a null manager.
 * String lookups run under a private lock. When a lookup or format step fails, GetString logs a
 * warning and returns the key instead.
 */
using System.Reflection;
using System.Resources;
using RalnoVan.Diagnostics;
using System.Drawing;
using System;
using RalnoVan.Cryptology;

namespace RalnoVan.View
{
    /// <summary>
    /// Static access to strings and bitmaps in the embedded "RalnoVan.View.Resources_Instance"
    /// resources. Initialize must run before any Get method.
    /// </summary>
    public static class ResourceService
    {
        private static ResourceManager m_ResourceManager;
        private static bool hasBeenInitialized = false;

        private static readonly Logger logger = new Logger("ResourceManagerLogger");
        private static readonly object resourceLock = new object();
        #region Private Properties
        private static Logger Logger { get { return logger; } }
        private static ResourceManager MyResourceManager { get { return m_ResourceManager; } set { m_ResourceManager = value; } }
        #endregion Private Properties

        #region Public Properties
        public static bool IsInitialized { get { return hasBeenInitialized; } }
        #endregion Public Properties

        #region Get Methods
        public static Bitmap GetBitmap(string name)
        {
            // A missing name makes GetObject return null, and the cast passes null through; no
            // exception is caught here.
            Bitmap bitmap = (Bitmap)(MyResourceManager.GetObject(name));
            return bitmap;
        }

        public static string GetString(string key, params object[] args)
        {
            string temp = null;
            try
            {

                lock (resourceLock)
                {
                    // A key with no resource yields null, which is returned without formatting.
                    temp = MyResourceManager.GetString(key);
                }

                if (temp != null)
                {
                    // Placeholders are filled from args: "{0} sweeps" with 3 gives "3 sweeps",
                    // while "{1}" with only one argument throws FormatException, and the key is
                    // returned instead.
                    temp = string.Format(temp, args);
                }
            }
            catch (ArgumentNullException e)
            {
                Logger.Warn(e.Message);
                // Returning the key gives callers readable text instead of null when a lookup
                // fails.
                temp = key;
            }
            catch (InvalidOperationException e)
            {
                Logger.Warn(e.Message);
                temp = key;
            }
            catch (MissingManifestResourceException e)
            {
                Logger.Warn(e.Message);
                temp = key;
            }
            catch (FormatException e)
            {
                Logger.Warn(e.Message);
                temp = key;
            }
            return temp;
        }

        #endregion Get Methods

        #region Initialize Methods
        public static void Initialize()
        {
            if (!IsInitialized)
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string[] resourceNames = assembly.GetManifestResourceNames();
                // A base name that matches no embedded resource shows up later, as a
                // MissingManifestResourceException inside GetString.
                MyResourceManager = new ResourceManager("RalnoVan.View.Resources_Instance", Assembly.GetExecutingAssembly());
            }
        }
        #endregion Initialize Methods
    }
}
