/*
 * Throws a RalnoVanTestException as a test crash when the first command-line argument contains
 * "crash", and writes an exception's text to a file under local application data. Both crash steps
 * are virtual, so subclasses can replace the trigger or the crash.
 */
using System;
using System.IO;
using RalnoVan.Infrastructure.Models;

namespace RalnoVan.Infrastructure.Services
{
    public partial class QaService
    {
        public void Run()
        {
            if (ApplicationShouldCrashForTesting())
            {
                DoCrash();
            }
        }

        protected virtual bool ApplicationShouldCrashForTesting()
        {
            var args = Environment.GetCommandLineArgs();
            if (args.Length > 0)
            {
                // args[0] is normally the program path, so the word anywhere in that path triggers
                // the crash.
                return args[0].Contains(@"crash");
            }
            return false;
        }

        protected virtual void DoCrash()
        {
            throw new RalnoVanTestException(this.GetType().Name);
        }

        public void LogException(Exception ex, string companyName = "", string productName = "")
        {
            var safeCompanyName = companyName.Replace(' ', '_');
            var rootPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var companyPath = Path.Combine(rootPath, safeCompanyName);
            if (!Directory.Exists(companyPath))
            {
                // Falls back to the unmodified company name when the underscored folder does not
                // exist.
                companyPath = Path.Combine(rootPath, companyName);
            }
            var exceptionSubPath = string.Format(@"{0}/{1}", productName, @"Exceptions");
            var exceptionFile = Path.Combine(companyPath, exceptionSubPath);
            File.WriteAllText(exceptionFile, ex.ToString());
        }
    }
}
