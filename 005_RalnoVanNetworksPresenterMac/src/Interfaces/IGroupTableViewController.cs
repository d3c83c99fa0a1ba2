/*
 * Declares what a group table controller must support: display mode handling, clearing and
 * resetting, and switching group type.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Mac.Interfaces
{
   public interface IGroupTableViewController
   {
      void HandleDisplayMode(GroupTableDisplayMode displayMode);
      void ClearSelection();
      void ResetDisplayMode();
      void UpdateTableForGroupType(GroupType groupType);
   }
}
