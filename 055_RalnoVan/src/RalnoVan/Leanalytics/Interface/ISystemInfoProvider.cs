/*
 * Contract for collecting host details: identifiers, operating system, memory, storage, screens
 * and DPI, language, runtime framework, time zone and device name.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.Leanalytics.Interface {
	
	public interface ISystemInfoProvider {

		string CollectComputerId();
		string CollectOSName();
		string CollectOSVersion();
		ulong CollectInstalledMemoryBytes();
		/// <summary>
		/// Each string key maps to a byte count.
		/// </summary>
		Dictionary<string, ulong> CollectStorageBytes();
		Dictionary<string, string> CollectScreenResolutions();
		int CollectDisplayDPI();
		int CollectNumberOfScreens();
		string CollectLanguage();
		string CollectRuntimeFramework();
		TimeZone CollectTimeZone();
		string CollectDeviceName();
	}
}
