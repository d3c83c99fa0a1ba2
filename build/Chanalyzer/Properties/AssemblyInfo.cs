using System.Runtime.CompilerServices;

// The tests load the program's own Ninject modules and MEF parts (internal classes of 001).
[assembly: InternalsVisibleTo("RalnoVan.Tests")]
