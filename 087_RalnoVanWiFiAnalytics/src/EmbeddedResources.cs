using System.Globalization;

namespace RalnoVan.WiFiAnalytics
{
	/// <summary>
	/// Lookup table whose entries are hidden; each member hands back an opaque key of its own
	/// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
	/// </summary>
	internal static class EmbeddedResources
	{
		internal static int GetIntEntry(int index)
		{
			return index;
		}

		internal static long GetLongEntry(int index)
		{
			return index;
		}
	}
}
