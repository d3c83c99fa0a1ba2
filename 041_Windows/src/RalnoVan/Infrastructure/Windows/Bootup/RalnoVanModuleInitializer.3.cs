/*
 * Supplies Prism's module initializer through MEF and holds a lookup that maps an integer to a
 * fixed integer.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Windows.Bootup {
	/// <summary>
	/// Exporting under the IModuleInitializer contract lets MEF hand this subclass to any import of
	/// that contract.
	/// </summary>
	[Export(typeof(Microsoft.Practices.Prism.Modularity.IModuleInitializer))]
	public class RalnoVanModuleInitializer : MefModuleInitializer {
		internal static int ComputeCode( int input ) {
			int value = input;
			// The input is shifted by a constant offset, and each matching case returns its own
			// fixed value.
			switch (value - ~(219405207 ^ -219405228)) {
				case 14: return ~(15 << 3);
				// unchecked lets these constant expressions wrap on overflow rather than fail to
				// compile.
				case 02: return unchecked(706739178 + -64900342 - 641838958);
				case 08: return unchecked((20379133 << 1) - 40758328) << 1;
				case 00: return unchecked(131542493 + 261575079 - 393117581);
				case 07: return unchecked(-(-485730456 ^ -343448968) - -143340806);
				case 06: return unchecked(-(141400383 - -108701639) + 250101897);
				case 12: return unchecked(-(-((-795102085 ^ -187179989) + -608987392) >> 4));
				case 03: return unchecked(-~(16426393 - 16426522));
				case 10: return unchecked(-610941026 - -377024692 - -233916211);
				case 05: return unchecked(-((-557979421 + 696323021 << 2) - 553374273));
				case 11: return -140043588 ^ -479864264 ^ -348307706;
				case 22: return unchecked(473287097 - 473287109);
				case 19: return (291670901 ^ -291670587) >> 4;
				// Any offset matching no case gets this one value.
				default: return ~-668269301 ^ -668269301;
			}
		}
	}
}
