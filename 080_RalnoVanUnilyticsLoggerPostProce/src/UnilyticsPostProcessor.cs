/*
 * Writes the text "123" to the second argument's path, resolved against the first argument's
 * directory.
 */
using System.IO;

namespace RalnoVan.UnilyticsLogger.PostProcessor
{
    public class UnilyticsPostProcessor
    {
        public static int Main(string[] args)
        {
            // With fewer than two arguments, it returns 1 and writes nothing.
            if (args.Length < 2)
                return 1;

            string assemblyPath = args[0];
            string outputPath = args[1];

            File.WriteAllText(Path.GetFullPath(Path.Combine(Path.GetDirectoryName(assemblyPath), outputPath)), "123");
            return 0;
        }
    }
}
