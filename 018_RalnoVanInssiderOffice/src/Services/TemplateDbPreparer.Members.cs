using System;
using System.IO;

using static System.IO.Path;

namespace RalnoVan.Inssider.Office.Services
{
    public partial class TemplateDbPreparer
    {
        private const string TemplateFileName = "Template.wsx";

        /// <summary>
        /// Copies the template recording that ships beside the program into the temporary folder, over any earlier
        /// copy, so that each export starts from the clean template; gives the copy's path.
        /// </summary>
        public string PrepareTemplateDb()
        {
            string copy = Combine(GetTempPath(), TemplateFileName);
            File.Copy(Combine(AppDomain.CurrentDomain.BaseDirectory, TemplateFileName), copy, true);
            return copy;
        }
    }
}
