#region

using System.Reflection;

#endregion

[assembly: AssemblyTitle ("ReportBuilder")]
[assembly: AssemblyDescription ("RalnoVan ReportBuilder Library.")]
[assembly: AssemblyConfiguration ("")]
[assembly: AssemblyCompany ("RalnoVan, LLC")]
[assembly: AssemblyCopyright ("")]
[assembly: AssemblyTrademark ("")]
[assembly: AssemblyCulture ("")]
[assembly: AssemblyProduct ("RalnoVan ReportBuilder")]
// InternalsVisibleTo
[assembly: System.Runtime.CompilerServices.
         InternalsVisibleTo ("ReportBuilder.Test")]
// version
[assembly: AssemblyVersion ("5.17.0.2")]
[assembly: AssemblyFileVersion ("5.17.0.2")]
