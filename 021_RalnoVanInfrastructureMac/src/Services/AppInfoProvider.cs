/*
 * Describes the running application through its version, identifier, product name and resource
 * path. It is registered with MEF under both the IAppInfoBase contract and its own concrete type.
 */
using RalnoVan.Infrastructure.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Mac.Services
{
      #region --------> AppInfoProvider.............................................................

   [Export(typeof(IAppInfoBase))]
   [Export(typeof(AppInfoProvider))]
   public partial class AppInfoProvider : IAppInfoBase
   {
      #region Properties

      /// <summary>
      /// Outside callers can only read these values, because their setters are private to the
      /// class.
      /// </summary>
      public string   ItsVersion     { get; private set; }
      public Guid     ItsGUID        { get; private set; }
      public string   ItsProductName { get; private set; }
      public string   ItsResourcePath { get; private set; }

      #endregion

      #region Members

      private string _version;
      private Guid   _GUID;
      private string _productName;
      private string _resourcePath;

      #endregion
   }

   #endregion
}
