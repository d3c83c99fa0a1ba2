using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Chanalyzer.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Services;
using RalnoVan.ViewModel;
using RalnoVan.WiFi.Windows.ViewModel;

// Holders of MainFormCoordinator: each does the one call its
// caller's argument types and comments show. Holder005, Holder061 and Holder100 are in
// MainFormHolders.ImagesAndLogs.cs, InstanceHolder085/086/096/097 in MainFormHolders.MenusAndSessions.cs.

/// <summary>The main form is made with the program's command-line arguments (those after its path).</summary>
internal static class InstanceHolder064 { public static string[] dwt() { return Environment.GetCommandLineArgs().Skip(1).ToArray(); } }

/// <summary>The coordinator runs the main form's message loop: the bootstrapper's launch ends with it.</summary>
internal static class InstanceHolder076 { public static void dxr(Form form) { Application.Run(form); } }

/// <summary>Once the main form is shown the updater checks (once per form); the tools menu checks on demand.</summary>
internal static class InstanceHolder077 { public static void dxt(ChanalyzerSoftwareUpdater updater) { updater.Check(); } }
internal static class InstanceHolder088 { public static void dyp(ChanalyzerSoftwareUpdater updater) { updater.ForceCheck(); } }

/// <summary>The help menu's checked state picks the update channel, saved and handed to the updater.</summary>
internal static class InstanceHolder089 { public static void dyr(ChanalyzerSoftwareUpdater updater, int channel) { updater.SwitchChannel(channel); } }

/// <summary>The feedback button shows while the user has opted in.</summary>
internal static class InstanceHolder081 { public static bool dyb(OptInStateSynchronizer synchronizer) { return synchronizer.ItsOptInFlag; } }

/// <summary>The survey view model is given the form's show callback as its show command.</summary>
internal static class InstanceHolder082 { public static ICommand dyd(Action show) { return new DelegateCommand(show); } }
internal static class InstanceHolder083 { public static void dyf(NetPromoterScoreViewModel viewModel, ICommand show) { viewModel.ItsShowNetPromoterScoreViewCommand = show; } }

/// <summary>Each start of the main form counts as one session for the survey.</summary>
internal static class InstanceHolder084 { public static void dyh(NetPromoterScoreViewModel viewModel) { viewModel.UpdateSessionCount(); } }

/// <summary>The OUI updater window starts its update once its view model is made.</summary>
internal static class InstanceHolder091 { public static void dyv(OuiUpdaterViewModel viewModel) { viewModel.StartUpdate(); } }
