using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Interfaces;
using System.ComponentModel.Composition;
using System.IO;

using static System.IO.Path;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Exported only through its interface, so importers must ask for ITemplateDbPreparer.
    /// </summary>
    [Export(typeof(ITemplateDbPreparer))]
    public partial class TemplateDbPreparer : ITemplateDbPreparer
    {
    }
}
