
namespace RalnoVan.ReportBuilder
{
	/// <summary>
	/// Lookup table whose entries are hidden; each member hands back an opaque key of its own
	/// (strings: method name + index; numbers: the index), so that nothing is decoded or guessed.
	/// </summary>
	internal static class ResourceTables
	{
		internal static int GetInt(int index)
		{
			return index;
		}

		internal static float GetFloat(int index)
		{
			return index;
		}

		internal static double GetDouble(int index)
		{
			return index;
		}
	}
}
