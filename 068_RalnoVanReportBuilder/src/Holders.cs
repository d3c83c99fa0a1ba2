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
