/*
 * Helpers that read an input path from command-line arguments and map that path's extension to a
 * file type.
 */
using System;

namespace RalnoVan.Helper
{
    public static class ChanalyzerCommandLineParser
    {
        public static string ParseFilePathFromCommandLineArgs(string[] args)
        {
            if (args.Length >= 2)
                return args[1];
            else
                return string.Empty;
        }

        public static Enum.FileType FileTypeFromExtension(string filePath)
        {
            // Only the text after the last dot counts, compared case-insensitively:
            // "run.data.WsxR" gives Wsxr, and a path with no dot is checked whole.
            var tokens = filePath.Split('.');
            string end = tokens[tokens.Length - 1];

            switch(end.ToUpper())
            {
                case "WSX":
                    return Enum.FileType.Wsx;
                case "WSXR":
                    return Enum.FileType.Wsxr;
                default:
                    return Enum.FileType.Unknown;
            }
        }
    }
}
