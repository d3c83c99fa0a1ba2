/*
 * MEF-exported source of vendor names keyed by ulong. It keeps static dictionaries for an embedded
 * OUI resource and for updated content, plus a static flag for generation in progress, all shared
 * by every instance. Settings keys record when OUI content was last updated and when an update
 * last ran; a remote address supplies the update content.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.WiFi.Services
{
	[Export]
	public class VendorGenerator
	{
		/// <summary>
		/// Both keys are read and written through ItsAppSettingsAccessor.
		/// </summary>
		public const string LAST_OUT_CONTENT_UPDATE_SETTINGS_KEY = "lastOuiContentUpdateTime";
		public const string LAST_OUT_UPDATE_EXECUTED_SETTINGS_KEY = "lastOuiUpdateExecutedTime";
		private const string RESOURCE_OUI_FILE_NAME = "RalnoVan.WiFi.oui.txt";
		private const string WIRESHARK_OUI_SOURCE_URL = "http://anonsvn.wireshark.org/wireshark/trunk/manuf";
		private readonly IAppSettingsAccessor ItsAppSettingsAccessor;
		private readonly OuiPathsProvider ItsOuiPathsProvider;
		private static bool ItsVendorsGenerating;
	    private static Dictionary<ulong, string> ItsEmbeddedVendorDictionary;
        private static Dictionary<ulong, string> ItsUpdatedVendorDictionary;
	}
}
