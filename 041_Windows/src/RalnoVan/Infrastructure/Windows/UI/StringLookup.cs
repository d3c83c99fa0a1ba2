using System.Globalization;

namespace RalnoVan.Infrastructure.Windows.UI
{
	/// <summary>
	/// Lookup table whose entries are hidden; each member hands back an opaque key of its own
	/// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
	/// </summary>
	internal static class StringLookup
	{
		internal static string Get(int index)
		{
			return "Get" + index.ToString(CultureInfo.InvariantCulture);
		}
	}
}
