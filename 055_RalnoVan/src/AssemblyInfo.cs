using System.Reflection;
using System;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Leanalytics")]
[assembly: AssemblyDescription("A cross platform client library for Leanalytics. https://repo.example/leanalytics-client-library")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("RalnoVan, LLC")]
[assembly: AssemblyProduct("leanalytics-client-libary")]
[assembly: AssemblyCopyright("Copyright © RalnoVan, LLC 2014")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(true)]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("EA942F6C-621A-4F89-BB1E-E0891DFA834B")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("5.0.0.0")]
[assembly: AssemblyFileVersion("5.0.0.0")]
