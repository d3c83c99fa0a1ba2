/*
 * Maps a fixed set of integer keys to negative integer results through a switch statement.
 */
using RalnoVan.Model.Interface;

namespace RalnoVan.WifiDataStore
{
	public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade
	{
		internal static int LookupValue(int key)
		{
			switch (key)
			{
			case 115:
				return -10;
			case 116:
				return -6;
			case 123:
				return -16;
			case 125:
				return -242;
			case 126:
				return -19;
			case 127:
				return -243;
			case 129:
				return -12;
			// Any key not listed, such as 124 or 128, falls through to -1.
			default:
				return -1;
			}
		}
	}
}
