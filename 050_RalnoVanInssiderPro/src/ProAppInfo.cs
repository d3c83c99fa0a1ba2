using System.ComponentModel.Composition;
using System.Drawing;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// The program's information (name, version, title from its assembly, as the base reads them), also
    /// under the contract the software updater imports it by.
    /// </summary>
    [Export(typeof(ApplicationInformationBase))]
    [Export(typeof(IAppInfoBase))]
    public class ProAppInfo : ApplicationInformationBase
    {
        /// <summary>
        /// No update image ships with this build.
        /// </summary>
        public override Image GetUpdateAppImage()
        {
            return null;
        }

        /// <summary>
        /// No update window icon ships with this build.
        /// </summary>
        public override Icon GetUpdateWindowIcon()
        {
            return null;
        }
    }
}
