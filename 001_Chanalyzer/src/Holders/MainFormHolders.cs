using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Ninject;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Windows.ViewModel;
using RalnoVan.WiFi.Windows.Views;

// Holders called by MainForm, MainFormCoordinator and SessionPanel:
// one that stands for a hidden string returns an opaque key of its own (its method's
// name); one that builds an object returns a new instance made from its arguments; the others do the
// one call their callers' types and names show. Holders whose call is not plain from their callers,
// or whose types are not built yet, are not written here.

#region Hidden strings (opaque keys)

internal static class SharedHolder228 { public static string cpc() { return nameof(cpc); } }
internal static class SharedHolder230 { public static string cpg() { return nameof(cpg); } }
internal static class SharedHolder232 { public static string cpk() { return nameof(cpk); } }
internal static class SharedHolder233 { public static string cpm() { return nameof(cpm); } }
internal static class SharedHolder234 { public static string cpo() { return nameof(cpo); } }
internal static class SharedHolder235 { public static string cpq() { return nameof(cpq); } }
internal static class SharedHolder236 { public static string cps() { return nameof(cps); } }
internal static class SharedHolder238 { public static string cpw() { return nameof(cpw); } }
internal static class SharedHolder215 { public static string coc() { return nameof(coc); } }
internal static class SharedHolder385 { public static string dbf() { return nameof(dbf); } }
internal static class SharedHolder388 { public static string dbl() { return nameof(dbl); } }
internal static class SharedHolder389 { public static string dbn() { return nameof(dbn); } }
internal static class SharedHolder572 { public static string dpp() { return nameof(dpp); } }
internal static class InstanceHolder004 { public static string dsd() { return nameof(dsd); } }
internal static class InstanceHolder127 { public static string ebp() { return nameof(ebp); } }
internal static class SharedHolder476 { public static string dif() { return nameof(dif); } }

/// <summary>Stands for the hidden default value of a string setting.</summary>
internal static class SharedHolder066 { public static string GetDefaultValue() { return nameof(GetDefaultValue); } }

/// <summary>Stands for a hidden text looked up by key: an opaque key of its own made from the key.</summary>
internal static class SharedHolder349 { public static string cyl(string key) { return nameof(cyl) + ":" + key; } }

#endregion

#region Hidden colours

/// <summary>A hidden colour constant: Color.Empty (the control's ambient colour), nothing guessed.</summary>
internal static class SharedHolder020 { public static Color bzc() { return Color.Empty; } }

/// <summary>A hidden colour constant (image list transparency): Color.Empty, nothing guessed.</summary>
internal static class SharedHolder596 { public static Color drl() { return Color.Empty; } }

#endregion

#region Builders

/// <summary>Builds the WPF colour of a drawing colour.</summary>
internal static class SharedHolder073
{
	public static System.Windows.Media.Color cde(Color color)
	{
		return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
	}
}

/// <summary>Builds the WPF brush registered as an application resource.</summary>
internal static class SharedHolder084
{
	public static System.Windows.Media.SolidColorBrush cea(System.Windows.Media.Color color)
	{
		return new System.Windows.Media.SolidColorBrush(color);
	}
}

/// <summary>Builds the view model of the OUI update window.</summary>
internal static class InstanceHolder090 { public static OuiUpdaterViewModel dyt(OuiDownloader downloader) { return new OuiUpdaterViewModel(downloader); } }

/// <summary>Builds the OUI update window.</summary>
internal static class InstanceHolder092 { public static OuiUpdaterWindow dyx() { return new OuiUpdaterWindow(); } }

#endregion

#region Reads and sets of members named by their callers

internal static class Holder001 { public static DependencyInjection GetInstance() { return DependencyInjection.Instance; } }

internal static partial class Holder002 { public static IKernel GetKernel(DependencyInjection dependencyInjection) { return dependencyInjection.ItsKernel; } }

internal static class Holder096 { public static bool ToBoolean(string value) { return Convert.ToBoolean(value); } }

internal static class SharedHolder071 { public static AbstractColorScheme cda(StyleProvider styleProvider) { return styleProvider.ItsDisplayColorScheme; } }
internal static class SharedHolder072 { public static Color cdc(AbstractColorScheme scheme) { return scheme.ItsBackColor; } }
internal static class SharedHolder074 { public static Color cdg(AbstractColorScheme scheme) { return scheme.ItsForeColor; } }
internal static class SharedHolder076 { public static Color cdk(AbstractColorScheme scheme) { return scheme.ItsBorderColor; } }
internal static class SharedHolder077 { public static Color cdm(AbstractColorScheme scheme) { return scheme.ItsHighlightColor; } }
internal static class SharedHolder089 { public static Color cek(AbstractColorScheme scheme) { return scheme.ItsMouseHoverBackColor; } }
internal static class SharedHolder078 { public static IImageScheme cdo(StyleProvider styleProvider) { return styleProvider.ItsDispalyImageScheme; } }

/// <summary>The application resources the theme's brushes and images are registered in.</summary>
internal static class SharedHolder082 { public static System.Windows.Application cdw() { return System.Windows.Application.Current; } }
internal static class SharedHolder083 { public static System.Windows.ResourceDictionary cdy(System.Windows.Application application) { return application.Resources; } }
internal static class SharedHolder085
{
	public static void cec(System.Windows.ResourceDictionary resources, string key, object value)
	{
		resources[key] = value;
	}
}

internal static class SharedHolder021 { public static void bze(Control control, Color color) { control.BackColor = color; } }
internal static class SharedHolder047
{
	public static void cbe(Control control, Color color) { control.ForeColor = color; }

	public static void cbe(ToolStripItem item, Color color) { item.ForeColor = color; }
}
internal static class SharedHolder022 { public static void bzg(Control control, bool visible) { control.Visible = visible; } }
internal static class SharedHolder091 { public static FlatButtonAppearance ceo(ButtonBase button) { return button.FlatAppearance; } }
internal static class SharedHolder092 { public static void ceq(FlatButtonAppearance appearance, Color color) { appearance.MouseOverBackColor = color; } }
internal static class SharedHolder094 { public static void ceu(FlatButtonAppearance appearance, Color color) { appearance.BorderColor = color; } }
internal static class SharedHolder146 { public static void ciu(ToolStripMenuItem menuItem, bool isChecked) { menuItem.Checked = isChecked; } }
internal static class SharedHolder390 { public static bool dbp(ToolStripMenuItem menuItem) { return menuItem.Checked; } }
internal static class SharedHolder600 { public static void drt(ToolStripMenuItem menuItem, EventHandler handler) { menuItem.Click += handler; } }
internal static class SharedHolder061 { public static bool ccg(Control control) { return control.InvokeRequired; } }
internal static class SharedHolder223 { public static object cos(Control control, Delegate method, object[] args) { return control.Invoke(method, args); } }
internal static class InstanceHolder074 { public static void dxn(Form form, System.ComponentModel.CancelEventHandler handler) { form.Closing += handler; } }

internal static class SharedHolder196 { public static int cmq(TabControl tabControl) { return tabControl.TabCount; } }
internal static class SharedHolder192 { public static TabControl.TabPageCollection cmi(TabControl tabControl) { return tabControl.TabPages; } }
internal static class SharedHolder248 { public static int cqq(TabControl.TabPageCollection pages) { return pages.Count; } }
internal static class SharedHolder249 { public static TabPage cqs(TabControl.TabPageCollection pages, string key) { return pages[key]; } }
internal static class SharedHolder250 { public static string cqu(TabPage page) { return page.Name; } }
internal static class SharedHolder251 { public static void cqw(TabControl tabControl, string tabName) { tabControl.SelectTab(tabName); } }
internal static class SharedHolder211 { public static bool cnu(string a, string b) { return string.Equals(a, b); } }
internal static class SharedHolder216 { public static string coe(ref char c) { return c.ToString(); } }
internal static class SharedHolder217 { public static string cog(string[] parts) { return string.Concat(parts); } }
internal static class SharedHolder108 { public static bool cfw(string path) { return System.IO.File.Exists(path); } }
internal static class SharedHolder112 { public static bool cge(string value) { return string.IsNullOrEmpty(value); } }

internal static class InstanceHolder093 { public static void dyz(System.Windows.Window window, object viewModel) { window.DataContext = viewModel; } }
internal static class InstanceHolder094 { public static void dzb(System.Windows.Window window, System.Windows.WindowStartupLocation location) { window.WindowStartupLocation = location; } }
internal static class InstanceHolder095 { public static void dzd(System.Windows.Window window, string title) { window.Title = title; } }
internal static class Holder088 { public static bool? bre(System.Windows.Window window) { return window.ShowDialog(); } }

/// <summary>The data model's active and inactive (playback) sessions, by session key.</summary>
internal static class SharedHolder133 { public static int chu(ISessionInfo session) { return session.ItsKey; } }
internal static class SharedHolder136 { public static ISessionInfo cia(IDataModel dataModel) { return dataModel.ItsActiveSession; } }
internal static class SharedHolder489 { public static ISessionInfo djf(IDataModel dataModel) { return dataModel.ItsInactiveSession; } }
internal static class SharedHolder134 { public static void chw(IDataModel dataModel, int sessionId) { dataModel.SetActiveSession(sessionId); } }
internal static class InstanceHolder128 { public static void ebr(IDataModel dataModel, int sessionId) { dataModel.SetInactiveSession(sessionId); } }

#endregion

#region Event subscriptions

internal static class SharedHolder115 { public static void cgk(PowerModeChangedEventHandler handler) { SystemEvents.PowerModeChanged += handler; } }
internal static class SharedHolder141 { public static void cik(PowerModeChangedEventHandler handler) { SystemEvents.PowerModeChanged -= handler; } }

internal static class SharedHolder113 { public static void cgg<T>(RegisteredEventHandler<T> source, EventHandler<T> handler) { source.Register(handler); } }
internal static class SharedHolder114 { public static void cgi<T>(RegisteredEventHandler<T> source, EventHandler<T> handler) { source.Register(handler); } }
internal static class SharedHolder139 { public static void cig<T>(RegisteredEventHandler<T> source, EventHandler<T> handler) { source.Unregister(handler); } }
internal static class SharedHolder140 { public static void cii<T>(RegisteredEventHandler<T> source, EventHandler<T> handler) { source.Unregister(handler); } }

internal static class SharedHolder116 { public static SubscriptionToken cgm<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder117 { public static SubscriptionToken cgo<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder119 { public static SubscriptionToken cgs<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder120 { public static SubscriptionToken cgu<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder121 { public static SubscriptionToken cgw<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder122 { public static SubscriptionToken cgy<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder123 { public static SubscriptionToken cha<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder124 { public static SubscriptionToken chc<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder125 { public static SubscriptionToken che<T>(BaseEvent<T> ev, Action<T> action) { return ev.Subscribe(action); } }
internal static class SharedHolder118
{
	public static SubscriptionToken cgq<T>(BaseEvent<T> ev, Action<T> action, bool keepSubscriberReferenceAlive)
	{
		return ev.Subscribe(action, keepSubscriberReferenceAlive);
	}
}
internal static class SharedHolder209
{
	public static SubscriptionToken cnq<T>(BaseEvent<T> ev, Action<T> action, bool keepSubscriberReferenceAlive)
	{
		return ev.Subscribe(action, keepSubscriberReferenceAlive);
	}
}
internal static class SharedHolder142 { public static void cim(EventBase ev, SubscriptionToken token) { ev.Unsubscribe(token); } }

#endregion
