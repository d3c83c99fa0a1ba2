using System.IO;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Helpers;

namespace Chanalyzer
{
    /// <summary>
    /// The program's first-run state, as the first-run window reads it: the first run lasts until
    /// <see cref="CompleteFirstRun"/> leaves its mark in the program's local data folder.
    /// </summary>
    public sealed class ChanalyzerApplication
    {
        private static readonly ChanalyzerApplication Instance = new ChanalyzerApplication();

        private readonly string dataFolder = PathHelpers.CombineWithLocalAppDataPath("Chanalyzer");

        public static ChanalyzerApplication GetInstance()
        {
            return Instance;
        }

        public string ProductName => Application.ProductName;

        /// <summary>A hidden text: an opaque key of its own.</summary>
        public string FirstRunMessage => nameof(FirstRunMessage);

        public bool IsFirstRun => !File.Exists(FirstRunMark);

        private string FirstRunMark => Path.Combine(dataFolder, "first-run.done");

        /// <summary>Creates the program's local data folder.</summary>
        public void RunFirstTimeSetup()
        {
            Directory.CreateDirectory(dataFolder);
        }

        public void CompleteFirstRun()
        {
            Directory.CreateDirectory(dataFolder);
            File.WriteAllText(FirstRunMark, string.Empty);
        }
    }
}
