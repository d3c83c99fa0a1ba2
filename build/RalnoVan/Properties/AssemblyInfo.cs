using System.Runtime.CompilerServices;

// The parts were one assembly per original library; a program project that builds some of a library's files
// (build/InssiderPro: 049's menu loaders) reaches that library's internal members.
[assembly: InternalsVisibleTo("RalnoVan.InssiderPro")]
