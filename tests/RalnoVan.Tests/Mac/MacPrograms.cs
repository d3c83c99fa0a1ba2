extern alias Mac;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using AppKit;
using Foundation;
using Mac::RalnoVan.Infrastructure.Events;
using Mac::RalnoVan.Inssider.Mac.Services;
using Mac::RalnoVan.WiFi.Events;
using Mac::RalnoVan.WiFi.Interfaces;
using Mac::RalnoVan.WiFi.Models;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Mac programs as built (build/Mac/&lt;Program&gt;/bin/...): each exe loads from its own folder, so the
	/// DirectoryCatalog its bootstrapper adds covers the program's assemblies, not the test's (which hold the
	/// Windows library). A test starts a program's real bootstrapper there and takes the jobs' parts from the
	/// container it composes, behind the program's gate.
	/// </summary>
	internal static class MacPrograms
	{
		/// <summary>The tests that start a program share the stand-in's main bundle, so they run one at a time.</summary>
		public const string Collection = "Mac programs";

		/// <summary>
		/// Makes the programs' exes load from their own folders. It runs when this test assembly loads (a
		/// module initializer), since Mono keeps an assembly it once failed to find as missing.
		/// </summary>
		[ModuleInitializer]
		internal static void Load()
		{
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
			{
				string name = new AssemblyName(e.Name).Name;
				string exe = Path.Combine(Folder(name), name + ".exe");
				return File.Exists(exe) ? Assembly.LoadFrom(exe) : null;
			};
		}

		/// <summary>The program's output folder, beside this test project's (the same configuration).</summary>
		public static string Folder(string program)
		{
			string tests = Path.GetDirectoryName(typeof(MacPrograms).Assembly.Location);
			string project = Path.Combine("tests", "RalnoVan.Tests");
			return tests.Replace(project, Path.Combine("build", "Mac", program));
		}

		/// <summary>
		/// Runs the program's bootstrapper (named by type, as its AppDelegate creates it) with the main bundle at
		/// the given folder (the program's own, or a test's copy of its Info.plist).
		/// </summary>
		public static BaseBootstrapper Start(string program, string bootstrapper, string bundle, params object[] arguments)
		{
			NSBundle.SetMainBundlePath(bundle);
			Assembly exe = Assembly.Load(program);
			var started = (BaseBootstrapper)Activator.CreateInstance(exe.GetType(bootstrapper, true),
				BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, arguments, null);
			started.Run();
			return started;
		}

		/// <summary>
		/// The menu bar of the main bundle's main nib, which NSApplication.Main gives the running program (the
		/// stand-in's nib loader is internal to it).
		/// </summary>
		public static NSMenu MainMenu()
		{
			return (NSMenu)typeof(NSApplication).Assembly.GetType("AppKit.NibLoader")
				.GetMethod("LoadMainMenu").Invoke(null, new object[] { NSBundle.MainBundle });
		}

		/// <summary>A network as a scan reports it, on a 2.4 GHz channel.</summary>
		public static RawNetworkData Raw(string bssid, string ssid, uint channel)
		{
			var raw = new RawNetworkData(2407 + 5 * (int)channel, (int)channel, false) { ItsBssid = new MacAddress(bssid), ItsSsid = ssid, ItsRssi = -60 };
			raw.ItsPhyTypeSettings.ItsPrimaryChannel = channel;
			return raw;
		}

		/// <summary>A nib outlet of its owner (the owner's non-public property of that name).</summary>
		public static T Outlet<T>(object owner, string name)
		{
			return (T)owner.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>Picks the group table's row of that SSID, as a click does, and gives the row.</summary>
		public static nint PickRow(NSTableView tableView, string ssid)
		{
			var ssids = new NSTableColumn("SSIDsColumn");
			nint row = Enumerable.Range(0, (int)tableView.RowCount).Single(r => ((NSTableCellView)tableView.ViewForRow(r, ssids)).TextField.StringValue == ssid);
			tableView.SelectRow(row, false);
			return row;
		}

		/// <summary>Hands scanned networks to the access point store, as the scanner's data director does.</summary>
		public static void Publish(IEventAggregator aggregator, DateTime headTime, params RawNetworkData[] readings)
		{
			foreach (RawNetworkData reading in readings)
			{
				reading.ItsTimestamp = headTime;
			}
			aggregator.GetEvent<RawNetworkDataForApStoreEvent>().Publish(
				new ApStoreEventArgs(readings.Cast<IRawNetworkData>().ToList(), TimeSpan.FromMinutes(5), false, headTime));
		}
	}
}

namespace System.Runtime.CompilerServices
{
	/// <summary>The C# module initializer attribute, which net48 does not hold.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ModuleInitializerAttribute : Attribute
	{
	}
}
