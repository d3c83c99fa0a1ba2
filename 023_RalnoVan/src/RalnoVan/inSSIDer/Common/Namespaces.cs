// Namespaces the program's files name in a using but take no type from; declared here so those
// usings resolve.
namespace RalnoVan.inSSIDer.Common.Geo
{
}

namespace RalnoVan.inSSIDer.Common.Software
{
}

namespace RalnoVan.inSSIDer.Common.Widgets
{
}
