using System.Reflection;
// Information about this assembly is defined by the following attributes.
[assembly: AssemblyTitle("RalnoVan.Networking")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("")]
[assembly: AssemblyProduct("RalnoVan.Networking")]
[assembly: AssemblyCopyright("Copyright ©  2011")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
// The assembly version has the format "{Major}.{Minor}.{Build}.{Revision}"

[assembly: AssemblyVersion("6.8.1.0")]
