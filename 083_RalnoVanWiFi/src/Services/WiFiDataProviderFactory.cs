/*
 * Picks the IWiFiScanner for the current platform from every exported scanner, using each export's
 * PlatformEnvironment metadata. The choice is made again on every read of ItsWiFiDataProvider, and
 * the chosen scanner is created lazily on its first use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Services
{
	[Export]
	public class WiFiDataProviderFactory
	{
		/// <summary>
		/// Lazy imports let the factory read metadata without creating scanners; with recomposition
		/// the set can change, and each property read sees the current set.
		/// </summary>
		[ImportMany(typeof(IWiFiScanner), AllowRecomposition = true)]
		IEnumerable<Lazy<IWiFiScanner, IWiFiScannerMetadata>> ItsWiFiScanMetaDatas;

		public IWiFiScanner ItsWiFiDataProvider
		{
			get
			{
				Lazy<IWiFiScanner, IWiFiScannerMetadata> favoredScanner = null;
				switch (PlatformProvider.CurrentPlatform)
				{
				case PlatformEnum.WindowsXpHimr:
					// When several exports match, the last one in enumeration order wins, because
					// the loop does not break.
					foreach (var item in ItsWiFiScanMetaDatas)
					{
						if (item.Metadata.PlatformEnvironment == PlatformEnvironmentType.XP)
						{
							favoredScanner = item;
						}
					}
					break;
				case PlatformEnum.WindowsVistaHimr:
				case PlatformEnum.WindownsVistaWifiManager:
					foreach (var item in ItsWiFiScanMetaDatas)
					{
						if (item.Metadata.PlatformEnvironment == PlatformEnvironmentType.Vista_And_Above)
						{
							favoredScanner = item;
						}
					}
					break;
				case PlatformEnum.WindowsNdis:
					foreach (var item in ItsWiFiScanMetaDatas)
					{
						if (item.Metadata.PlatformEnvironment == PlatformEnvironmentType.NDIS)
						{
							favoredScanner = item;
						}
					}
					break;
				// WindowsMac, like the Vista cases and the default case, takes a Vista_And_Above
				// scanner.
				case PlatformEnum.WindowsMac:
					foreach (var item in ItsWiFiScanMetaDatas)
					{
						if (item.Metadata.PlatformEnvironment == PlatformEnvironmentType.Vista_And_Above)
						{
							favoredScanner = item;
						}
					}
					break;
				default:
					foreach (var item in ItsWiFiScanMetaDatas)
					{
						if (item.Metadata.PlatformEnvironment == PlatformEnvironmentType.Vista_And_Above)
						{
							favoredScanner = item;
						}
					}
					break;
				}

				// Null when no export matches the platform's environment, for example on
				// WindowsXpHimr with no XP-tagged scanner.
				if (favoredScanner != null)
				{
					// Both branches return Value; when IsValueCreated is false, the scanner's
					// construction runs during this property read.
					if (favoredScanner.IsValueCreated)
					{
						return favoredScanner.Value;
					}
					// NOTE: This can cause a hang!  DO NOT ERROR ON ImportsSatisfied()!
					return favoredScanner.Value;
				}
				return null;
			}
		}
	}
}
