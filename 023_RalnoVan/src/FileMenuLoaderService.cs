using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.ViewModels;
using AppKit;
using ObjCRuntime;
using Foundation;
using RalnoVan.Inssider;
using System.ComponentModel.Composition;

using RalnoVan.Infrastructure.Mac;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

[Export(typeof(IMenuLoaderService))]
class FileMenuLoaderService : IMenuLoaderService
{
    [Import]
    RalnoVan.InssiderPlus.Mac.Menu.ClearDataMenuLoader clearDataMenuLoader;

    [Import]
    RalnoVan.InssiderPlus.Mac.Menu.RecordingMenuLoader recordingMenuLoader;

	#region IMenuBar implementation

	public void Load()
	{
		NSMenuItem fileMenu = new NSMenuItem();
		NSMenu file = new NSMenu("File");

	    clearDataMenuLoader.Load(file);
	    recordingMenuLoader.Load(file);

		fileMenu.Submenu = file;
		// Inserted at position 1 so the WindowsMenu can use the built-in MainMenu function AddToWindowsMenu:
		// for adding menu items to be listed in the Window Menu.
		NSApplication.SharedApplication.MainMenu.InsertItem(fileMenu, 1);
	}

	#endregion

    public int ItsTopLevelPreferredPosition
    {
        // Matches the index used when inserting into the main menu.
        get { return 1; }
    }
}
