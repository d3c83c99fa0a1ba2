using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.WiSpy.Events
{
	/// <summary>
	/// Carries no payload, so subscribers react only to the event being raised.
	/// </summary>
	public partial class CREvent : BaseEvent<EventArgs>
	{
		/// <summary>
		/// Maps a code to a fixed result; codes that match no case, including the explicitly listed
		/// empty ones, fall through to -1.
		/// </summary>
		internal static int jv(int i) {
			int value = i;
			// Cases are keyed on the code shifted by a constant, not on the raw value.
			switch (value - -(-(-(~-~61)))) {
			default:
				if (value == (~unchecked(-(-292641559 ^ 995263699)) ^ -706994071)) {
					return unchecked(-(-1353417368 ^ -1073251630 ^ -1338396954 ^ -546658006));
				}
				break;
			case 6:
				return ~unchecked(-~(-360365011 ^ 1194304716 ^ -1381310319));
			case 9:
				return unchecked(-(-(-739907868) ^ 739907996));
			case 5:
				return unchecked(~(-(-1223429090) ^ 1223429018));
			case 10:
				return ~(unchecked(-(-912817339)) ^ 912817352);
			case 2:
				return ~(~unchecked(-(~(-853445180) ^ -1205619251)) ^ -1963114623);
			case 12:
				return unchecked(-(-344148633)) ^ -344148628;
			case 0:
				return unchecked(-~-~(1260662084 ^ -1260662074));
			case 1:
			case 3:
			case 4:
			case 7:
			case 8:
			case 11:
				break;
			}
			// Shared fallback for the default branch and the empty cases.
			return unchecked(-(-~(-568355130 ^ -568355130)));
		}
	}
}
