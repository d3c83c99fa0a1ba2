using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Chanalyzer.Infrastructure;
using log4net.Appender;
using log4net.Repository;
using Ninject;
using RalnoVan.Chrome;
using RalnoVan.Controller;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Helper;
using RalnoVan.Html;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Interface;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Local.Wifi.Interface;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;

// Holders of MainForm, MainFormCoordinator and SessionPanel: the menus' settings, links, theme,
// designer properties, start-up and session swaps, closing.
// Where no caller writes the action out, it is worked out from the argument and return types, the
// lines around the call, the same value read or written in plain form elsewhere in the form, and
// the designer's property order; each such holder says on what its action rests.

#region Settings the menus show (the same keys the form reads and writes in plain form)

/// <summary>
/// The program's settings, as the form resolves them (MainForm.ItsContainer). The designer's
/// holders are handed <see cref="Holder100.bsc"/> where the settings are meant; the flags are read
/// under the keys their plain readers and writers use.
/// </summary>
internal static class MainFormSettings
{
	internal static IAppSettingsAccessor Accessor
	{
		get { return DependencyInjection.Instance.ItsKernel.Get<IAppSettingsAccessor>(); }
	}
}

/// <summary>The auto-save flag (OnAutoSaveToggled writes it under this key).</summary>
internal static class InstanceHolder001
{
	public static bool drx(FormResourceLookup resources)
	{
		return MainFormSettings.Accessor.ReadDefaultSetting<bool>(Chanalyzer.StringResources.LookupString(38815));
	}
}

/// <summary>The auto-refresh flag (LoadAppSettings reads it under this key into the same menu item).</summary>
internal static class InstanceHolder003
{
	public static bool dsb(FormResourceLookup resources)
	{
		return MainFormSettings.Accessor.ReadDefaultSetting<bool>(Chanalyzer.StringResources.LookupString(39563));
	}
}

/// <summary>The session panel stores its Wi-Fi option's check where <see cref="InstanceHolder003"/> reads it.</summary>
internal static class InstanceHolder119
{
	public static void eaz(FormResourceLookup resources, bool value)
	{
		MainFormSettings.Accessor.WriteDefaultSetting<bool>(Chanalyzer.StringResources.LookupString(39563), value);
	}
}

/// <summary>The export flag (the coordinator's export menu reads and writes it under this key).</summary>
internal static class InstanceHolder042
{
	public static bool dvb(FormResourceLookup resources)
	{
		return MainFormSettings.Accessor.ReadDefaultSetting<bool>(Chanalyzer.StringResources.LookupString(38192));
	}
}

#endregion

#region Links

/// <summary>The address the capture menu opens (a hidden string: an opaque key).</summary>
internal static class InstanceHolder085 { public static string dyj(FormResourceLookup resources) { return nameof(dyj); } }

/// <summary>A menu opens a web page (address, medium), as the other views do with LinkHelper.OpenLink.</summary>
internal static class InstanceHolder086 { public static void dyl(string url, string medium) { LinkHelper.OpenLink(url, medium); } }

#endregion

#region The feedback dialog (CustomerFeedbackDialog.ShowDialog takes the opt-in synchronizer)

internal static class InstanceHolder096 { public static CustomerFeedbackDialog dzf() { return new CustomerFeedbackDialog(); } }
internal static class InstanceHolder097 { public static void dzh(CustomerFeedbackDialog dialog, OptInStateSynchronizer synchronizer) { dialog.ShowDialog(synchronizer); } }

#endregion

#region Theme

/// <summary>The two WPF images the theme registers: the scheme's sort arrows (used by no WinForms code).</summary>
internal static class SharedHolder079 { public static Image cdq(IImageScheme scheme) { return scheme.ItsSortAscendingImage; } }
internal static class SharedHolder081 { public static Image cdu(IImageScheme scheme) { return scheme.ItsSortDescendingImage; } }
internal static class SharedHolder080 { public static System.Windows.Media.Imaging.BitmapImage cds(Image image) { return image.DrawingImageToControlsImage(); } }

/// <summary>The tool strips' renderer colours (static setters): back, fore, border as the selected colour, hover.</summary>
internal static class SharedHolder086 { public static void cee(Color color) { SchemedToolStripRenderer.BackColor = color; } }
internal static class SharedHolder087 { public static void ceg(Color color) { SchemedToolStripRenderer.ForeColor = color; } }
internal static class SharedHolder088 { public static void cei(Color color) { SchemedToolStripRenderer.SelectedColor = color; } }
internal static class SharedHolder090 { public static void cem(Color color) { SchemedToolStripRenderer.HoverColor = color; } }

/// <summary>
/// The renderer whose colours <see cref="SharedHolder086"/> to <see cref="SharedHolder090"/> set is
/// made the tool strips' renderer (no plain line installs it anywhere).
/// </summary>
internal static class SharedHolder064 { public static ToolStripRenderer GetCurrent() { return new SchemedToolStripRenderer(); } }
internal static class SharedHolder065 { public static void Apply(ToolStripRenderer renderer) { ToolStripManager.Renderer = renderer; } }

/// <summary>The splitter takes the scheme's accent colour (as OverviewUnit colours its own splitter).</summary>
internal static class SharedHolder093 { public static void ces(GripSplitContainer container, Color color) { container.ItsSplitterColor = color; } }

/// <summary>The name bars take the new scheme's image and colours.</summary>
internal static class SharedHolder095 { public static void cew(SessionNameBar bar) { bar.ResetColorScheme(); } }

#endregion

#region Designer properties (set in the designer's alphabetical order)

/// <summary>Between BorderStyle and Dock: the playback control's click timer interval (its one int property).</summary>
internal static class InstanceHolder006 { public static void dsh(PlaybackUserControl control, int interval) { control.ClickTimerInterval = interval; } }

/// <summary>
/// After SplitterDistance: a hidden colour constant (Color.Empty, nothing guessed) given to the
/// splitter's colour; ApplyTheme sets the scheme's colour later.
/// </summary>
internal static class InstanceHolder014 { public static Color dsx() { return Color.Empty; } }
internal static class InstanceHolder015 { public static Color dsz(Color color) { return color; } }
internal static class InstanceHolder016 { public static void dtb(GripSplitContainer container, Color color) { container.ItsSplitterColor = color; } }

/// <summary>Before Dock: the inspector button; after TabIndex: the waterfall.</summary>
internal static class InstanceHolder018 { public static void dtf(OverviewUnit unit, bool display) { unit.DisplayInspectorButton = display; } }
internal static class InstanceHolder019 { public static void dth(OverviewUnit unit, bool visible) { unit.WaterfallVisible = visible; } }

/// <summary>The label sizes to its text, and the strip's padding follows when the text changes.</summary>
internal static class InstanceHolder029 { public static void dub(ToolStripLabel label, bool autoSize) { label.AutoSize = autoSize; } }
internal static class InstanceHolder030 { public static void dud(ToolStripLabel label, EventHandler handler) { label.TextChanged += handler; } }

/// <summary>Menu switches: the device menu starts disabled (re-enabled when devices come), no check on click.</summary>
internal static class SharedHolder129 { public static void chm(ToolStripMenuItem item, bool checkOnClick) { item.CheckOnClick = checkOnClick; } }
internal static class SharedHolder255 { public static void cre(ToolStripMenuItem item, bool enabled) { item.Enabled = enabled; } }

/// <summary>The fixed entries after the adapter list: a separator after the first.</summary>
internal static class SharedHolder203 { public static ToolStripItem cne() { return new ToolStripSeparator(); } }

/// <summary>The Ctrl+Tab widget is shown over the form, forwards or backwards.</summary>
internal static class SharedHolder212 { public static void cnw(CtrlTabWidget widget, Control parent, bool next) { widget.ShowTabWidget(parent, next); } }

/// <summary>A click in the saved-sessions submenu closes the recent menu before the file opens.</summary>
internal static class SharedHolder370 { public static void Invoke(ToolStripMenuItem item) { item.HideDropDown(); } }

#endregion

#region Start-up and session swaps

/// <summary>The data player's command thread starts with the form.</summary>
internal static class SharedHolder110 { public static void cga(IDataPlayer player) { player.Start(); } }

/// <summary>Once the start-up work is done, live data plays to the current time.</summary>
internal static class SharedHolder356 { public static void Invoke(IDataPlayer player) { player.PlayToCurrent(); } }

/// <summary>After a session swap the views redraw from the swapped-in session.</summary>
internal static class SharedHolder138 { public static void cie(IDataPlayer player) { player.RefreshDataWindow(); } }

/// <summary>After a session swap the Wi-Fi table is published again; at start it begins empty.</summary>
internal static class SharedHolder135 { public static void chy(WifiController controller) { controller.Reset(); } }
internal static class SharedHolder354 { public static void Invoke(WifiController controller) { controller.Flush(); } }

/// <summary>
/// The device manager is given the active session's device (the comment at the call): the logger of
/// that session becomes the active one, its configs kept as they are.
/// </summary>
internal static class SharedHolder137
{
	public static void cic(SweepDeviceManager manager, int sessionKey)
	{
		SweepLogger logger = manager.ItsSweepLoggers.FirstOrDefault(l => l.ItsSessionId == sessionKey && l.ItsSweepDevice != null);
		if (logger != null)
		{
			manager.SetActiveDevice(logger.ItsSweepDevice.ItsDeviceConfig, logger.ItsSweepDevice.ItsPingPongConfig);
		}
	}
}

/// <summary>The interferer blocks are built once the start-up work has loaded the store.</summary>
internal static class SharedHolder327 { public static void Invoke(InterfererIdentifierCollectionController controller) { controller.RebuildInterfererIdentifiers(); } }

/// <summary>The "working" window of the start-up work is hidden when it is done.</summary>
internal static class SharedHolder326 { public static void Invoke(DataStoreActionForm form) { form.Hide(); } }

/// <summary>The adapter names are read again once the Wi-Fi manager has started.</summary>
internal static class SharedHolder355 { public static void Invoke(WifiInterfaceSelector selector) { selector.UpdateStatus(); } }

/// <summary>The product's start is written to the program's log, after its analytics event.</summary>
internal static class SharedHolder320 { public static void Invoke(string assemblyName) { RalnoVan.Diagnostics.Logger.Log(assemblyName); } }

#endregion

#region Closing: the log is flushed

internal static partial class Holder002
{
	/// <summary>The log4net repository the program's loggers write to.</summary>
	public static ILoggerRepository GetLog(DependencyInjection dependencyInjection)
	{
		return log4net.LogManager.GetRepository(typeof(RalnoVan.Diagnostics.Logger).Assembly);
	}
}

internal static class Holder014
{
	public static void Flush(ILoggerRepository repository)
	{
		foreach (IFlushable appender in repository.GetAppenders().OfType<IFlushable>())
		{
			appender.Flush(1000);
		}
	}
}

#endregion

#region SessionPanel

/// <summary>The model plays a recording (the panel then shows the inactive session's name).</summary>
internal static class SharedHolder295 { public static bool cuh(IDataModel model) { return model.IsPlayingRecording(); } }

/// <summary>Only sessions with sweeps count for the compare range.</summary>
internal static class SharedHolder237 { public static bool cpu(ISessionInfo session) { return session.ItsSweepCount > 0; } }

/// <summary>The note-size button is usable while shown (it is shown by the same flag).</summary>
internal static class SharedHolder252 { public static void cqy(Button button, bool enabled) { button.Enabled = enabled; } }

/// <summary>Beside the session's name on the name bar, the label shows the device it came from.</summary>
internal static class InstanceHolder120 { public static string ebb(SweepDeviceSessionInfo session) { return session.ItsDeviceName; } }

#endregion
