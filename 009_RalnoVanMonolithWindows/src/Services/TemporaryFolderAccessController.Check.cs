using System.ComponentModel.Composition;
using System.Reflection;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Monolith.Windows.Services
{
   public partial class TemporaryFolderAccessController
   {
      /// <summary>
      /// EnableControlledFolderAccess's value when Windows blocks writes (0 is off, 2 only audits).
      /// </summary>
      private const string CONTROLLED_FOLDER_ACCESS_BLOCKING = "1";

      private readonly IEventAggregator _eventAggregator;
      private readonly IRegistryIO _registryIO;

      [ImportingConstructor]
      public TemporaryFolderAccessController(IEventAggregator eventAggregator, IRegistryIO registryIO)
      {
         _eventAggregator = eventAggregator;
         _registryIO = registryIO;
      }

      /// <summary>
      /// Whether Windows' controlled folder access blocks this program's writes to the temporary capture folder:
      /// it blocks, and the program's path is not among its allowed applications.
      /// </summary>
      public bool IsTemporaryFolderAccessBlocked(string applicationPath)
      {
         if (_registryIO.ReadFromRegistry(CONTROLLED_FOLDER_ACCESS_SOFTWARE_PATH, CONTROLLED_FOLDER_ACCESS_VALUE_NAME, RegistryType.LocalMachine) != CONTROLLED_FOLDER_ACCESS_BLOCKING)
            return false;
         return _registryIO.ReadFromRegistry(CONTROLLED_FOLDER_ACCESS_APPLICATIONS_ALLOWED_SOFTWARE_PATH, applicationPath, RegistryType.LocalMachine) == null;
      }

      /// <summary>
      /// Shows a warning banner when the program cannot write its temporary captures.
      /// </summary>
      public void WarnIfTemporaryFolderAccessBlocked()
      {
         if (IsTemporaryFolderAccessBlocked(Assembly.GetEntryAssembly()?.Location))
            _eventAggregator.GetEvent<ShowBannerRequestEvent>().Publish(new BannerDetails(TextResources.ITS_LOCALIZE_WARNING, TextResources.ITS_LOCALIZE_TEMPORARY_FOLDER_BLOCKED, new BannerPriority(2), false, true));
      }
   }
}
