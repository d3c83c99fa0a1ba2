/*
 * Contract for adding items to a menu, with a preferred order.
 */
using AppKit;

namespace RalnoVan.Inssider.Mac.Services.Menu
{
  public interface IViewMenuItemsLoader
  {
    int ItsPreferredOrder { get;  }
    void Load(NSMenu topLevelParentMenuItem);
  }
}
