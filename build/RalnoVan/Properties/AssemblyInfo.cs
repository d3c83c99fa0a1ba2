using System.Runtime.CompilerServices;

// The parts were one assembly per original library; a program project that builds some of a library's files
// (build/InssiderPro: 049's menu loaders; build/WinssiderOffice: 049's Recording menu loader) reaches that library's
// internal members.
[assembly: InternalsVisibleTo("RalnoVan.InssiderPro")]
[assembly: InternalsVisibleTo("RalnoVan.Winssider.Office")]
// The network lists' tests run the lists' own filters (066 TimeRangeHelper, the model's older names), whose view models
// Mono cannot load.
[assembly: InternalsVisibleTo("RalnoVan.Tests")]
