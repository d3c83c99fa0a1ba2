using System.ComponentModel.Composition;
using System.Drawing;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.Monolith.Windows {
    /// <summary>
    /// The program's information (name, version, title and window placement from its assembly and resources, as the
    /// base reads them).
    /// </summary>
    [Export(typeof(ApplicationInformationBase))]
    [Export(typeof(IAppInfoBase))]
    public class MonolithAppInfo : ApplicationInformationBase {
        /// <summary>
        /// No update image ships with this build.
        /// </summary>
        public override Image GetUpdateAppImage() {
            return null;
        }

        /// <summary>
        /// No update window icon ships with this build.
        /// </summary>
        public override Icon GetUpdateWindowIcon() {
            return null;
        }
    }
}
