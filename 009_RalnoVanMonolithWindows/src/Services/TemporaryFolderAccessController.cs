/*
 * Works with the registry keys of the Windows Defender Controlled Folder Access feature, which can
 * block unlisted apps from writing to protected folders. Exporting under the interface type means
 * importers must ask for ITemporaryFolderAccessController, not the class.
 */
using RalnoVan.Tonic.Common.Interfaces;
using Microsoft.Win32;
using System.Windows;
using RalnoVan.Infrastructure;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.Views;
using static RalnoVan.Infrastructure.ResourceUtils;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Tonic.Common;
using RalnoVan.Tonic.Common.Services;
using RalnoVan.Provisioning;

namespace RalnoVan.Monolith.Windows.Services
{
   [Export(typeof(ITemporaryFolderAccessController))]
   public partial class TemporaryFolderAccessController : ITemporaryFolderAccessController
   {
      #region Constants

      /// <summary>
      /// Parent key: AllowedApplications below is its subkey, and EnableControlledFolderAccess is a
      /// value read under it.
      /// </summary>
      private const string CONTROLLED_FOLDER_ACCESS_SOFTWARE_PATH = @"SOFTWARE\Microsoft\Windows Defender\Windows Defender Exploit Guard\Controlled Folder Access";
      private const string CONTROLLED_FOLDER_ACCESS_APPLICATIONS_ALLOWED_SOFTWARE_PATH = @"SOFTWARE\Microsoft\Windows Defender\Windows Defender Exploit Guard\Controlled Folder Access\AllowedApplications";
      private const string CONTROLLED_FOLDER_ACCESS_VALUE_NAME = @"EnableControlledFolderAccess";

      #endregion
   }
}
