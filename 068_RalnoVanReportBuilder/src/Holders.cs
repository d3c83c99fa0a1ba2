using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.ReportBuilder.Properties;

/// <summary>
/// The report builder's settings as its views and blocks reach them.
/// </summary>
internal static class ApplicationContextSource
{
	public static Settings GetSettings()
	{
		return Settings.Default;
	}

	public static Settings cht()
	{
		return Settings.Default;
	}
}

/// <summary>
/// Stands for reading the dependency-injection singleton.
/// </summary>
internal static class SingletonHolder47
{
	public static DependencyInjection bzj()
	{
		return DependencyInjection.Instance;
	}
}

/// <summary>
/// Stands for reading the kernel of the dependency-injection singleton.
/// </summary>
internal static class SingletonHolder48
{
	public static IKernel bzl(DependencyInjection dependencyInjection)
	{
		return dependencyInjection.ItsKernel;
	}
}

/// <summary>
/// Stands for setting the settings' company logo path (the title page's logo dialog).
/// </summary>
internal static class Holder164
{
	public static void ecx(Settings settings, string logoPath)
	{
		settings.CompanyLogoPath = logoPath;
	}
}

/// <summary>
/// Stands for setting the settings' report title (the title page dialog's title box).
/// </summary>
internal static class Holder165
{
	public static void ecz(Settings settings, string title)
	{
		settings.ReportTitle = title;
	}
}

/// <summary>
/// Stands for a hidden colour (the title page dialog's text colour): Color.Empty, the control's default.
/// </summary>
internal static class rk
{
	public static System.Drawing.Color cpd()
	{
		return System.Drawing.Color.Empty;
	}
}

/// <summary>
/// Stands for a hidden colour (the title page dialog's text box background): Color.Empty, the control's default.
/// </summary>
internal static class rm
{
	public static System.Drawing.Color cph()
	{
		return System.Drawing.Color.Empty;
	}
}

/// <summary>
/// Hidden strings of the older text block (the element and attribute names it writes, its id lookup): each member
/// answers an opaque key of its own (its name), not a text.
/// </summary>
internal static class g
{
	public static string ns3729 => nameof(ns3729);

	public static string ns3740 => nameof(ns3740);

	public static string ns3752 => nameof(ns3752);

	public static string ns3761 => nameof(ns3761);

	public static string ns3772 => nameof(ns3772);

	public static string ns7888 => nameof(ns7888);

	/// <summary>A lookup by a block's id: the key with the id's place.</summary>
	public static string ns11056 => nameof(ns11056) + "[{0}]";

	public static string ns11855 => nameof(ns11855);

	public static string ns11860 => nameof(ns11860);
}
