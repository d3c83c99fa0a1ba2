using System;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics;
using RalnoVan.Interface;
using RalnoVan.Provisioning.Models;
using RalnoVan.Controller;
using RalnoVan.Event;
using RalnoVan.View;

// Holders of MainForm and MainFormCoordinator: log lines, colours and images, tab images, the form's
// designer resources and start-up work, each doing
// the one call its callers' argument types, names and comments show. Hidden images are blank
// placeholders, hidden colours Color.Empty; a key handed to a log line stays the opaque key it is.

#region Log lines (a key, and in one case its format arguments, go to the log)

/// <summary>The coordinator's start line.</summary>
internal static class Holder005 { public static void bku(string key) { Logger.Log(key); } }

/// <summary>The data folders could not be made (one key per caught exception).</summary>
internal static class Holder006 { public static void bkw(string key) { Logger.Log(key); } }

/// <summary>The export switch's new state, logged with its key.</summary>
internal static class Holder061 { public static void bpc(string format, object[] args) { Logger.Log(format, args); } }

#endregion

#region Hidden colours and images

internal static class SharedHolder046 { public static Color cbc() { return Color.Empty; } }
internal static class InstanceHolder036 { public static Color dup() { return Color.Empty; } }
internal static class InstanceHolder038 { public static Color dut() { return Color.Empty; } }
internal static class InstanceHolder041 { public static Color duz() { return Color.Empty; } }

/// <summary>The status image shown with a message: a blank placeholder.</summary>
internal static class SharedHolder225 { public static Image cow() { return new Bitmap(1, 1); } }

/// <summary>The form's icon: a blank placeholder, set on the form by <see cref="SharedHolder016"/>.</summary>
internal static class SharedHolder015
{
	public static Icon bys()
	{
		using (Bitmap blank = new Bitmap(16, 16))
		{
			return Icon.FromHandle(blank.GetHicon());
		}
	}
}
internal static class SharedHolder016 { public static void byu(Form form, Icon icon) { form.Icon = icon; } }

#endregion

#region Tab images, in TabIconType order (the tab pages' ImageIndex is the TabIconType value)

internal static class SharedHolder096 { public static Image cey(IImageScheme scheme) { return scheme.ItsDetailsLearnImage; } }
internal static class SharedHolder097 { public static Image cfa(IImageScheme scheme) { return scheme.ItsDetailsInterferersImage; } }
internal static class SharedHolder098 { public static Image cfc(IImageScheme scheme) { return scheme.ItsDetailsChannelsImage; } }
internal static class SharedHolder099 { public static Image cfe(IImageScheme scheme) { return scheme.ItsDetailsNetworkTableImage; } }
internal static class SharedHolder100 { public static Image cfg(IImageScheme scheme) { return scheme.ItsDetailsNetworkGraphImage; } }
internal static class SharedHolder101 { public static Image cfi(IImageScheme scheme) { return scheme.ItsDetailsUtilizationImage; } }
internal static class SharedHolder102 { public static Image cfk(IImageScheme scheme) { return scheme.ItsDetailsLabImage; } }
internal static class SharedHolder103 { public static Image cfm(IImageScheme scheme) { return scheme.ItsDetailsDeviceFinderImage; } }
internal static class SharedHolder104 { public static Image cfo(IImageScheme scheme) { return scheme.ItsDetailsNotesImage; } }
internal static class SharedHolder105 { public static Image cfq(IImageScheme scheme) { return scheme.ItsDetailsMarkersImage; } }
internal static class SharedHolder106 { public static Image cfs(IImageScheme scheme) { return scheme.ItsSnapshotTabImage; } }

/// <summary>
/// Puts the tab images into the tab control's image list (replacing what it held); the designer's
/// call hands null, before any image is loaded, and leaves the list as it is.
/// </summary>
internal static class SharedHolder107
{
	public static void cfu(TabControl tabControl, Image[] images)
	{
		if (images == null || tabControl.ImageList == null)
		{
			return;
		}
		tabControl.ImageList.Images.Clear();
		tabControl.ImageList.Images.AddRange(images);
	}
}

#endregion

#region Builders

/// <summary>The main menu's item collection, made over the menu strip from the items given.</summary>
internal static class SharedHolder258 { public static ToolStripItemCollection crk(ToolStrip owner, ToolStripItem[] items) { return new ToolStripItemCollection(owner, items); } }

#endregion

#region Reads and sets of members named by their callers

/// <summary>The file named on the command line (the first argument), or empty when none is.</summary>
internal static class SharedHolder111
{
	public static string cgc(string[] args)
	{
		return args != null && args.Length > 0 ? args[0] : string.Empty;
	}
}

/// <summary>The application asked to shut down: the main form closes.</summary>
internal static class SharedHolder126 { public static void chg(Form form) { form.Close(); } }

/// <summary>The registration menu asks the sign-in service to register (the service decides).</summary>
internal static class SharedHolder127 { public static bool chi(IChanalyzerAuthenticationService service) { return service.RequestRegistration(); } }

/// <summary>The signed-in user the licence chrome is drawn for.</summary>
internal static class SharedHolder059 { public static User ccc(IChanalyzerAuthenticationService service) { return service.ItsUser; } }

/// <summary>The session manager view is attached to its controller.</summary>
internal static class SharedHolder063 { public static void AttachView(SessionManagerController controller, SessionManagerView view) { controller.ItsSessionManagerView = view; } }

/// <summary>A tab chosen in the Ctrl+Tab widget is selected in the tab control.</summary>
internal static class SharedHolder213 { public static int cny(TabSelectedEventArgs e) { return e.SelectedIndex; } }
internal static class SharedHolder214 { public static void coa(TabControl tabControl, int index) { tabControl.SelectedIndex = index; } }

/// <summary>The status message of an alter-message event (null when it carries none).</summary>
internal static class SharedHolder224 { public static string cou(AlterMessageTextEventArgs e) { return e.ItsMessage; } }

/// <summary>The status-strip labels' margins.</summary>
internal static class SharedHolder589 { public static void dqx(ToolStripItem item, Padding margin) { item.Margin = margin; } }

#endregion

#region The form's designer resources, the file type, the start-up work

/// <summary>
/// The form's designer resources (no .resx of the form is in this code base): a lookup handing back
/// an opaque key of its own for each name; and the program's settings to save.
/// </summary>
internal static class Holder100
{
	public static FormResourceLookup bsc() { return FormResourceLookup.Instance; }

	public static Chanalyzer.Properties.Settings GetInstance() { return Chanalyzer.Properties.Settings.Default; }
}

internal sealed class FormResourceLookup
{
	public static FormResourceLookup Instance { get; } = new FormResourceLookup();

	public string GetString(string name) { return nameof(FormResourceLookup) + "." + name; }
}

/// <summary>The form's title from its resources (an opaque key).</summary>
internal static class SharedHolder017 { public static string byw(FormResourceLookup resources) { return resources.GetString("$this.Text"); } }

internal static class SharedHolder028 { public static void Save(Chanalyzer.Properties.Settings settings) { settings.Save(); } }

/// <summary>What a file holds, told by its extension: a recording (.wsx), a report project (.wsxr), else unknown.</summary>
internal static class SharedHolder109
{
	public static RalnoVan.Enum.FileType cfy(string path)
	{
		string extension = System.IO.Path.GetExtension(path ?? string.Empty).ToLowerInvariant();
		if (extension == "." + nameof(RalnoVan.Enum.FileType.Wsx).ToLowerInvariant())
		{
			return RalnoVan.Enum.FileType.Wsx;
		}
		if (extension == "." + nameof(RalnoVan.Enum.FileType.Wsxr).ToLowerInvariant())
		{
			return RalnoVan.Enum.FileType.Wsxr;
		}
		return RalnoVan.Enum.FileType.Unknown;
	}
}

/// <summary>The start-up work starts the sweep device manager (its monitors and store).</summary>
internal static class SharedHolder353 { public static void Invoke(RalnoVan.Local.SweepDevice.Services.SweepDeviceManager manager) { manager.Start(); } }

/// <summary>The form's title from the program-name setting.</summary>
internal static class SharedHolder018 { public static void Invoke(Form form, string title) { form.Text = title; } }

#endregion

#region Licence, colours, sessions, folders, tab events

/// <summary>The licence the sign-in service holds (read only).</summary>
internal static class SharedHolder067 { public static RalnoVan.LicenseModule.Models.License ccs(IChanalyzerAuthenticationService service) { return service.ItsLicense; } }

/// <summary>The scheme's accent: the colour of a selected item's back.</summary>
internal static class SharedHolder075 { public static Color cdi(AbstractColorScheme scheme) { return scheme.ItsSelectedItemBackColor; } }

/// <summary>The session the comparison (secondary) model shows after a swap: the container's inactive one.</summary>
internal static class SharedHolder132 { public static RalnoVan.Model.Interface.ISessionInfo chs(RalnoVan.Model.Interface.SessionStateContainer container) { return container.ItsInactiveSession; } }

/// <summary>The data folder the form makes at start (the flag asks for nothing more).</summary>
internal static class SharedHolder218 { public static void coi(string path, bool unused) { System.IO.Directory.CreateDirectory(path); } }

/// <summary>The name of the tab menu's entry that was opened.</summary>
internal static class SharedHolder210 { public static string cns(ToolStripMenuItem item) { return item.Name; } }

/// <summary>A click on the tab strip (the selected tab is saved).</summary>
internal static class InstanceHolder026 { public static void dtv(TabControl tabControl, MouseEventHandler handler) { tabControl.MouseClick += handler; } }

#endregion

#region Designer properties of the graph views (set between BackColor and Dock, as the designer orders them)

internal static class SharedHolder576 { public static BorderStyle dpx() { return BorderStyle.None; } }
internal static class SharedHolder577 { public static void dpz(UserControl view, BorderStyle style) { view.BorderStyle = style; } }
internal static class SharedHolder578 { public static void dqb(Control view, bool causesValidation) { view.CausesValidation = causesValidation; } }

#endregion
