/*
 * Loads the Sparkle framework from the app bundle's Frameworks folder by walking up two levels
 * from the base directory. dlopen returns a zero handle on failure, which is only logged, so
 * startup continues without Sparkle.
 */
using System;
using System.IO;
using ObjCRuntime;

namespace RalnoVan.Inssider.Mac.Services
{
	public class SoftwareUpdater
	{
		public static void Load()
		{
			// Use executables path to compute Sparkle directory
			string bundleDir = Directory.GetParent (Directory.GetParent (AppDomain.CurrentDomain.BaseDirectory).ToString ()).ToString ();
			string sparklePath = String.Format ("{0}/Frameworks/Sparkle.Framework/Sparkle", bundleDir);
			
			// Explicitly load *Sparkle.framework*
			if (Dlfcn.dlopen (sparklePath, 0).ToInt64 () == 0) {
				Console.Error.WriteLine ("Error loading Sparkle framework");
				return;
			}
			Console.Out.WriteLine ("Successfully loaded Sparkle framework");
		}
	}
}
