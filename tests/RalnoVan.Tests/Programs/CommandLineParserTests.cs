using RalnoVan.Infrastructure.Windows.CommandLine;
using Xunit;

namespace RalnoVan.Tests.Programs
{
	/// <summary>
	/// The command line InssiderPro's AuthenticationBootstrapper reads (041 CommandLineParser over 041
	/// CommandLineOptions): --enableLogging turns its trace log on; anything else leaves the defaults.
	/// </summary>
	public class CommandLineParserTests
	{
		[Fact]
		public void EnableLoggingIsReadAndTheOtherOptionsKeepTheirDefaults()
		{
			var options = CommandLineParser<CommandLineOptions>.Parse(new[] { "--enableLogging", "--lang", "de" });

			Assert.True(options.ItsEnableLoggingFlag);
			Assert.Equal("de", options.ItsLanguage);
			Assert.Equal(30, options.ItsGenuineCheckDays);
			Assert.Equal(90, options.ItsGenuineGraceDays);
			Assert.False(options.ItsDeactivateFlag);
		}

		[Fact]
		public void AMalformedValueGivesTheDefaultsWithLoggingOff()
		{
			var options = CommandLineParser<CommandLineOptions>.Parse(new[] { "--enableLogging", "--genuineCheckDays", "many" });

			Assert.NotNull(options);
			Assert.False(options.ItsEnableLoggingFlag);
			Assert.Equal(30, options.ItsGenuineCheckDays);
		}
	}
}
