using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;

// More holders of MainForm, MainFormCoordinator and SessionPanel,
// for the 026/070 views and models that now build: builders return a new instance of the
// class their caller stores; the others do the one call their callers' types and comments show.

#region Builders

internal static class SharedHolder561 { public static CustomTabControl dot(IEventAggregator eventAggregator) { return new CustomTabControl(eventAggregator); } }
internal static class SharedHolder562 { public static SessionNameBar dov() { return new SessionNameBar(); } }
internal static class SharedHolder565 { public static TrialMenuBar dpb() { return new TrialMenuBar(); } }
internal static class SharedHolder566 { public static SessionManagerView dpd() { return new SessionManagerView(); } }

#endregion

#region Reads and sets of members named by their callers

/// <summary>The name bar's two switches; both are set off together where the bars are laid out.</summary>
internal static class SharedHolder573 { public static void dpr(SessionNameBar bar, bool show) { bar.ShowDeviceName = show; } }
internal static class SharedHolder574 { public static void dpt(SessionNameBar bar, bool show) { bar.ShowEditSessionNameButton = show; } }

/// <summary>The session's shown name goes to the name bar.</summary>
internal static class SharedHolder487 { public static string djb(SweepDeviceSessionInfo session) { return session.ItsName; } }
internal static class SharedHolder488 { public static void djd(SessionNameBar bar, string name) { bar.ItsSessionName = name; } }

/// <summary>Compares a session with the NULL session.</summary>
internal static class SharedHolder485 { public static bool dix(SweepDeviceSessionInfo a, SweepDeviceSessionInfo b) { return Equals(a, b); } }

/// <summary>The session's index, as <see cref="SharedHolder133"/> reads it for any session.</summary>
internal static class SharedHolder486 { public static int diz(SweepDeviceSessionInfo session) { return session.ItsKey; } }

/// <summary>The sessions of a sweep model, in list order.</summary>
internal static class InstanceHolder104 { public static IEnumerable<ISessionInfo> dzv(SweepDeviceDataModel model) { return model.ItsSessionMap; } }

/// <summary>The session manager's padding; its top follows the message bar's height.</summary>
internal static class InstanceHolder121 { public static Padding ebd(ISessionManagerView view) { return view.Padding; } }
internal static class InstanceHolder125 { public static void ebl(ISessionManagerView view, Padding padding) { view.Padding = padding; } }
internal static class SharedHolder528 { public static int dmf(Control control) { return control.Height; } }

/// <summary>The main form's start: its Shown event (attached once, detached by its handler).</summary>
internal static class InstanceHolder075 { public static void dxp(Form form, EventHandler handler) { form.Shown += handler; } }
internal static class InstanceHolder080 { public static void dxz(Form form, EventHandler handler) { form.Shown -= handler; } }

/// <summary>The window's place and size are saved when they change.</summary>
internal static class InstanceHolder051 { public static void dvt(Form form, EventHandler handler) { form.LocationChanged += handler; } }
internal static class InstanceHolder052 { public static void dvv(Form form, EventHandler handler) { form.SizeChanged += handler; } }

/// <summary>The view state follows the selected tab.</summary>
internal static class InstanceHolder025 { public static void dtt(TabControl tabControl, EventHandler handler) { tabControl.SelectedIndexChanged += handler; } }

/// <summary>The tab panel scrolls once it is smaller than the size given with it.</summary>
internal static class InstanceHolder010 { public static void dsp(ScrollableControl panel, bool autoScroll) { panel.AutoScroll = autoScroll; } }
internal static class InstanceHolder011 { public static void dsr(ScrollableControl panel, System.Drawing.Size size) { panel.AutoScrollMinSize = size; } }

#endregion
