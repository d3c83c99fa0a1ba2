/*
 * Maps an integer key to a fixed negative value from a static table, returning -1 for keys outside
 * it.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Resources;
using RalnoVan.WiSpy;
using System.Data.SQLite;

namespace RalnoVan.WiSpyDataStore
{
	public partial class DatabaseUpgrade11To12 : AbstractDatabaseUpgrade
	{
		internal static int LookupValue(int key)
		{
			// Key 110 gives offset 12 and returns -12, while keys below 98 give negative offsets
			// and fall to the default.
			switch (key - 98)
			{
			case 12:
				return -12;
			case 4:
				return -14;
			case 1:
				return -15;
			case 3:
				return -5;
			case 6:
				return -63;
			case 8:
				return -16;
			case 9:
				return -2;
			case 5:
				return -52;
			case 11:
				return -3;
			case 0:
				return -60;
			case 2:
				return -13;
			case 19:
				return -29;
			case 16:
				return -7;
			// Unlisted offsets such as 7 or 10 also reach this case.
			default:
				return -1;
			}
		}
	}
}
