// Stand-in for the Magpie client library (not served by any registry here): namespaces that part folders import but call nothing in.
// A namespace of a referenced assembly exists only through a type in it, so each holds one empty internal marker.

namespace Magpie.Client
{
    internal static class NamespaceMarker { }
}

namespace Magpie.Client.Shared
{
    internal static class NamespaceMarker { }
}

namespace Magpie.Client.Shared.Constants
{
    internal static class NamespaceMarker { }
}

namespace Magpie.Client.Shared.Converters
{
    internal static class NamespaceMarker { }
}

namespace Magpie.Client.Shared.Models
{
    internal static class NamespaceMarker { }
}

namespace Magpie.Contracts.UserAccount.Response
{
    internal static class NamespaceMarker { }
}

namespace Magpie.Common.Exception
{
    internal static class NamespaceMarker { }
}
