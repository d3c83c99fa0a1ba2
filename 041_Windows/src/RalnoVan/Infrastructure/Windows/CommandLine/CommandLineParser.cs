using System;
using System.Linq;

using CommandLine;

namespace RalnoVan.Infrastructure.Windows.CommandLine
{
	/// <summary>
	/// Parses the process's own command line (less the program path) into an options class whose
	/// members carry [Option] attributes. Arguments the parser does not accept give the options'
	/// declared defaults (an empty command line), so a bad switch never stops the start.
	/// </summary>
	public static class CommandLineParser<T> where T : class, new()
	{
		public static T Parse()
		{
			return Parse(Environment.GetCommandLineArgs().Skip(1).ToArray());
		}

		public static T Parse(string[] args)
		{
			using (var parser = new Parser(settings => { settings.HelpWriter = null; settings.IgnoreUnknownArguments = true; }))
			{
				T options = null;
				parser.ParseArguments<T>(args)
					.WithParsed(parsed => options = parsed)
					.WithNotParsed(errors => options = null);
				if (options == null)
					parser.ParseArguments<T>(new string[0]).WithParsed(parsed => options = parsed);
				return options ?? new T();
			}
		}
	}
}
