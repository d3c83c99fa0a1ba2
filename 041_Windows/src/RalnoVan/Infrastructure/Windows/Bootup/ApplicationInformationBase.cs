/*
 * Supplies application settings and metadata to IAppInfoBase callers. Most values come from keys
 * in the current WPF application's resources; the rest come from the entry assembly's attributes,
 * version and file time. Every member is virtual or abstract, so a derived class can replace any
 * single value, and it must supply the update image and icon itself.
 */
namespace RalnoVan.Infrastructure.Windows.Bootup
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using RalnoVan.Infrastructure.Interfaces;
    public abstract partial class ApplicationInformationBase : IAppInfoBase
    {
        public abstract Image GetUpdateAppImage();
        public abstract Icon GetUpdateWindowIcon();
        public virtual string GetAnalyticsTrackingMedium()
        {
            // FindResource throws when the key is missing, and the cast throws when the resource
            // is not a string; the other required lookups below behave the same way.
            return (string)Application.Current.FindResource("AnalyticsTrackingMedium");
        }
        public virtual T GetApplicationAttribute<T>() where T : Attribute
        {
            // The entry assembly can be null when the process was not started from a managed
            // executable, so the assembly holding this class is used instead.
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            // Returns the first attribute of type T, or null when none is applied.
            return assembly.GetCustomAttributes(false).OfType<T>().FirstOrDefault();
        }
        public virtual DateTime GetApplicationBuildDate()
        {
            var assembly = Assembly.GetEntryAssembly();
            // The build date is the local last write time of the executable file, so copying or
            // touching the file changes it.
            return File.GetLastWriteTime(assembly.Location);
        }
        public virtual BitmapImage GetApplicationIcon()
        {
            return Application.Current.FindResource("Window_Icon") as BitmapImage;
        }
        public virtual string GetCopyright()
        {
            var copyrightAttribute = GetApplicationAttribute<AssemblyCopyrightAttribute>();
            return copyrightAttribute.Copyright;
        }
        public virtual string GetMetricsCallHomeUrl()
        {
            return (string)Application.Current.FindResource("CallHomeUrl");
        }
        public virtual string GetMetricsProductKey()
        {
            return (string)Application.Current.FindResource("ProductKey");
        }
        public virtual string GetMetricsOptInRegistyPath()
        {
            return (string)Application.Current.FindResource("RegistryPath");
        }
        public virtual string GetTitle()
        {
            // The as cast sends both a missing key and a non-string resource to the main window
            // title.
            var title = Application.Current.TryFindResource("Title") as string;
            if (title == null)
            {
                title = Application.Current.MainWindow.Title;
            }
            return title;
        }
        public virtual bool GetTitleVersionAppendFlag()
        {
            return Convert.ToBoolean(Application.Current.FindResource("VersionUpdateFlag"));
        }
        public virtual string GetUpdateUrl()
        {
            return (string)Application.Current.FindResource("UpdateUrl");
        }
        public virtual Version GetVersion()
        {
            var assembly = Assembly.GetEntryAssembly();
            return assembly.GetName().Version;
        }
        public virtual string GetName()
        {
            var assemblyName = Application.Current.MainWindow.Title;
            // The name is the title up to the first space: a title of "Ralno Van 2" gives "Ralno",
            // and a title with no space is returned whole.
            if (assemblyName.Contains(" "))
            {
                return assemblyName.Substring(0, assemblyName.IndexOf(' '));
            }
            else
            {
                return assemblyName;
            }
        }
        public virtual int GetDefaultHeight()
        {
            // Convert.ToInt32 accepts a numeric resource as well as a numeric string such as
            // "600".
            return Convert.ToInt32(Application.Current.FindResource("WindowDefaultHeight"));
        }
        public virtual int GetDefaultWidth()
        {
            return Convert.ToInt32(Application.Current.FindResource("WindowDefaultWidth"));
        }
        public virtual int GetMinHeight()
        {
            return Convert.ToInt32(Application.Current.FindResource("WindowMinimumHeight"));
        }
        public virtual int GetMinWidth()
        {
            return Convert.ToInt32(Application.Current.FindResource("WindowMinimumWidth"));
        }
        public virtual bool GetTopmostState()
        {
            return Convert.ToBoolean(Application.Current.FindResource("WindowAlwaysOnTop"));
        }
        public virtual bool GetCanResize()
        {
            // Unlike the required keys, this one is optional: without a WindowSizable resource the
            // window stays resizable.
            var result = Application.Current.TryFindResource("WindowSizable");
            if (result != null)
            {
                return Convert.ToBoolean(result);
            }
            else
            {
                return true;
            }
        }
        public virtual bool GetDefaultMaximized()
        {
            // Without a DefaultWindowMaximized resource the window starts in its normal state.
            var result = Application.Current.TryFindResource("DefaultWindowMaximized");
            if (result != null)
            {
                return Convert.ToBoolean(result);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// These fixed defaults return true, and a derived class overrides them to turn the tabbed
        /// shell or the navigation keys off.
        /// </summary>
        public virtual bool UseTabbedShell()
        {
            return true;
        }
        public virtual bool EnableVimNavigationKeys()
        {
            return true;
        }
    }
}
