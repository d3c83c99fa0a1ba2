using System;
using System.Linq;
using CommandLine;

namespace RalnoVan.Helper
{
    /// <summary>
    /// Options given on Chanalyzer's command line, parsed once from the process's arguments.
    /// Each option's long name is its member name; an argument the parser does not accept sets
    /// HasInvalidOptions.
    /// </summary>
    public class ChanalyzerCommandLineOptions
    {
        public static readonly ChanalyzerCommandLineOptions s_ChanalyzerCommandLineOptions =
            Parse(Environment.GetCommandLineArgs().Skip(1).ToArray());

        [Option("Configuration")]
        public string Configuration { get; set; }

        [Option("ConfigLogLevel")]
        public int ConfigLogLevel { get; set; }

        [Option("UserCultureString")]
        public string UserCultureString { get; set; }

        [Option("EnableSingleInstanceMode")]
        public bool EnableSingleInstanceMode { get; set; }

        /// <summary>
        /// No licence option is declared, so this is always false.
        /// </summary>
        public bool HasLicenseOptions
        {
            get { return false; }
        }

        public bool HasInvalidOptions { get; private set; }

        public static ChanalyzerCommandLineOptions Parse(string[] args)
        {
            using (var parser = new Parser(settings => settings.HelpWriter = null))
            {
                ChanalyzerCommandLineOptions options = null;
                parser.ParseArguments<ChanalyzerCommandLineOptions>(args)
                    .WithParsed(parsed => options = parsed)
                    .WithNotParsed(errors => options = new ChanalyzerCommandLineOptions { HasInvalidOptions = true });
                return options;
            }
        }
    }
}
