using System.Linq;

namespace RalnoVan
{
    public static class Platform
    {
        /// <summary>
        /// Joins the arguments after the program path (args[0]) with spaces, quoting those that hold
        /// a space; empty when there are none.
        /// </summary>
        public static string GetCommandLineArgsString(string[] args)
        {
            return string.Join(" ", args.Skip(1).Select(arg => arg.Contains(" ") ? "\"" + arg + "\"" : arg));
        }
    }
}
