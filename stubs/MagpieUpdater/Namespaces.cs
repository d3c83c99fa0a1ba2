// Stand-in for MagpieUpdater (not served by any registry here): a namespace that part folders import but call nothing in.
// A namespace of a referenced assembly exists only through a type in it, so it holds one empty internal marker.

namespace MagpieExceptions
{
    internal static class NamespaceMarker { }
}
