using RalnoVan.Infrastructure.Configs;
using System.Collections.Concurrent;

namespace RalnoVan.WiSpy.Configs
{
	public class DeviceConfigV2 : DeviceConfig
	{
		internal static int hu (int i)
		{
			int a = i;
			if (a <= 91) {
				switch (a) {
					case 80: return -20;
					case 81: return -62;
					case 87: return -61;
					case 88: return -21;
					case 89: return -47;
					case 91: return -41;
				}
				return -1;
			}
			switch (a) {
				case 96: return -55;
				case 104: return -63;
				case 106: return -64;
				default: return -1;
			}
		}
	}
}
