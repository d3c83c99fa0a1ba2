using System;
using System.IO;
using System.Reflection;

namespace RalnoVan.Infrastructure.Mac.Services
{
   public partial class AppInfoProvider
   {
      public AppInfoProvider(string productName, Guid guid, string version, string resourcePath)
      {
         _productName = productName;
         _GUID = guid;
         _version = version;
         _resourcePath = resourcePath;
         ItsProductName = productName;
         ItsGUID = guid;
         ItsVersion = version;
         ItsResourcePath = resourcePath;
      }

      private static Assembly ItsAssembly
      {
         get { return Assembly.GetEntryAssembly() ?? typeof(AppInfoProvider).Assembly; }
      }

      public T GetApplicationAttribute<T>() where T : Attribute
      {
         return ItsAssembly.GetCustomAttribute<T>();
      }

      public DateTime GetApplicationBuildDate()
      {
         return File.GetLastWriteTime(ItsAssembly.Location);
      }

      public string GetCopyright()
      {
         var copyright = GetApplicationAttribute<AssemblyCopyrightAttribute>();
         return copyright == null ? string.Empty : copyright.Copyright;
      }

      /// <summary>
      /// The Mac programs take their update feed from the updater, not from here.
      /// </summary>
      public string GetUpdateUrl()
      {
         return null;
      }

      public Version GetVersion()
      {
         Version version;
         return Version.TryParse(ItsVersion, out version) ? version : new Version(0, 0);
      }

      public string GetName()
      {
         return ItsProductName;
      }
   }
}
