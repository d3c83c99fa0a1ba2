using System.Globalization;

namespace RalnoVan.Inssider.Services
{
	/// <summary>
	/// Lookup table whose entries are hidden; each member hands back an opaque key of its own
	/// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
	/// </summary>
	internal static class StringTable
	{
		internal static string zw(int index)
		{
			return "zw" + index.ToString(CultureInfo.InvariantCulture);
		}
	}
}
