using System.ComponentModel.Composition;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.WiFi.Services;
using RalnoVan.Infrastructure.Mac.Services;

namespace Macssider.Services
{
    [Export(typeof(ITemplateDbPreparer))]
    public class MacTemplateDbPreparer : ITemplateDbPreparer
    {
        readonly string _templatePath;
        readonly string _templateDbCopyPath;

        [ImportingConstructor]
        public MacTemplateDbPreparer(OuiPathsProvider pathsProvider, AppInfoProvider appInfoProvider)
        {
            var pluginsPath = appInfoProvider.ItsResourcePath;
            // The template ships with the app resources and is never written to.
            _templatePath = System.IO.Path.Combine(pluginsPath, "Template.wsx");

            //Setting up copy of template.Full path ex, c:/users/someguy/.inssider/Template.wsx
            //This way the output file path is easy to provide to the user.
            var outerFolder = System.IO.Directory.GetParent(pathsProvider.ItsLogPath).FullName;
            _templateDbCopyPath = System.IO.Path.Combine(outerFolder, "Template.wsx");
        }

        public string PrepareTemplateDb()
        {
            //Gotta copy the template so we don't polute the original template
            System.IO.File.Copy(_templatePath, _templateDbCopyPath, true);

            return _templateDbCopyPath;
        }
    }
}
