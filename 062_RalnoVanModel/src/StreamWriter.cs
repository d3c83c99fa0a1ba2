/*
 * Wraps System.IO.StreamWriter so a file opened by path can be used through IStreamWriter, and
 * adds a static lookup that turns integer codes into fixed integer results.
 */
using System;

namespace RalnoVan.Model
{
	public class StreamWriter : System.IO.StreamWriter, RalnoVan.Model.Interface.IStreamWriter, System.IDisposable
	{
		/// <summary>
		/// The base constructor opens the file at path, creating or overwriting it.
		/// </summary>
		public StreamWriter(string path)
			: base(path)
		{
		}

		internal static int MapCode(int code)
		{
			int num = code;
			// The switch keys on code minus a fixed offset, so cases 0 to 18 are relative
			// positions.
			switch (num - (unchecked((-(180757579 ^ -482255394) ^ -591304123) + 653686987) ^ -240098101))
			{
			case 5:
				return unchecked(~528225088 + 582466698) ^ -54241612;
			case 0:
				return 376939917 ^ -376939913;
			case 7:
				return (~59864984 ^ 59865007) >> 3;
			case 9:
				return unchecked(-~181930781 + -181930791);
			case 8:
				return unchecked(-580366350 + 580366326) >> 1;
			case 6:
				return unchecked(-(5 << 1));
			case 1:
				return ~unchecked(-379708266 - -379708270);
			case 14:
				return ~(-130944936 ^ 458004686) ^ -478320489;
			case 16:
				return unchecked(746268929 - 513259746 + -233009184);
			case 11:
				return unchecked(-(349139242) - -349139114);
			case 17:
				return unchecked(~(~712954600 + 669078252 ^ -56200085) - -29684837);
			case 10:
				return unchecked(~(-15010952 + -637968716) + -652979793);
			case 18:
				return unchecked((-1559865136 >> 4 ^ 238118902) - -201260297);
			// Unlisted offsets, including 2–4, 12, 13, 15 and anything outside 0–18, share this
			// result.
			default:
				return ~((unchecked(-251771427 + 591210806) ^ 339439379) << 1);
			}
		}
	}
}
