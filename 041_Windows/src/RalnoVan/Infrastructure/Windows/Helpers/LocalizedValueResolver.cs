/*
 * Extension methods that turn a string key into localized text through one shared LocExtension,
 * building a satellite resource identifier and falling back to the key itself when nothing
 * resolves.
 */
using WPFLocalizeExtension.Extensions;

namespace RalnoVan.Infrastructure.Windows.Helpers;

public static class LocalizedValueResolver
{
	private const string LOC_SATELLITE_NAME = "RalnoVan.ResourceSatellite:StringResources";

	private static readonly LocExtension resourcesHelper = new LocExtension();

	/// <summary>
	/// A null dictionary name leaves that segment empty, so "Open" is looked up as
	/// "RalnoVan.ResourceSatellite:StringResources::Open".
	/// </summary>
	public static string Localize(this string key)
	{
		return key.Localize(null);
	}

	public static string Localize(this string key, string resourceDictionaryName)
	{
		if (string.IsNullOrEmpty(key))
		{
			return key;
		}
		// Key "Open" with dictionary "Menu" gives
		// "RalnoVan.ResourceSatellite:StringResources:Menu:Open".
		resourcesHelper.ResourceIdentifier = $"RalnoVan.ResourceSatellite:StringResources:{resourceDictionaryName}:{key}";
		resourcesHelper.ResolveLocalizedValue<string>(out var value);
		string result = value;
		if (value == null)
		{
			result = key;
		}
		return result;
	}
}
