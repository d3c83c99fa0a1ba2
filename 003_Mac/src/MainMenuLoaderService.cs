/*
 * Moves the top-level main-menu item tagged ItemTag to index 1 by removing and reinserting it, so
 * it sits directly after the first menu.
 */
using System.ComponentModel.Composition;
using AppKit;
using RalnoVan.Inssider.Interfaces;

[Export(typeof(IMenuLoaderService))]
class MainMenuLoaderService : IMenuLoaderService
{
  internal const int ItemTag = 2;
  public int ItsTopLevelPreferredPosition => 2;

  public void Load()
  {
    var mainMenu = GetMainMenu();

    var helpMenuHolder = mainMenu.ItemWithTag(ItemTag);
    mainMenu.RemoveItem(helpMenuHolder);
    mainMenu.InsertItem(helpMenuHolder, 1);
  }

  protected virtual NSMenu GetMainMenu()
  {
    return NSApplication.SharedApplication.MainMenu;
  }
}
