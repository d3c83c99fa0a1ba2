using RalnoVan.Helper;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// Chanalyzer's command-line options: the values the module definition reads, and the flag
	/// CommandLineValidator throws on.
	/// </summary>
	public class CommandLineOptionsTests
	{
		[Fact]
		public void KnownOptionsAreRead()
		{
			var options = ChanalyzerCommandLineOptions.Parse(new[] { "--ConfigLogLevel", "3", "--UserCultureString", "de-DE", "--EnableSingleInstanceMode" });

			Assert.False(options.HasInvalidOptions);
			Assert.Equal(3, options.ConfigLogLevel);
			Assert.Equal("de-DE", options.UserCultureString);
			Assert.True(options.EnableSingleInstanceMode);
			Assert.False(options.HasLicenseOptions);
		}

		[Fact]
		public void UnknownOptionIsInvalid()
		{
			Assert.True(ChanalyzerCommandLineOptions.Parse(new[] { "--NoSuchOption" }).HasInvalidOptions);
			Assert.True(ChanalyzerCommandLineOptions.Parse(new[] { "--ConfigLogLevel", "high" }).HasInvalidOptions);
		}

		[Fact]
		public void ArgumentsAfterTheProgramPathAreJoinedForTheRunningCopy()
		{
			Assert.Equal(string.Empty, Platform.GetCommandLineArgsString(new[] { "Chanalyzer.exe" }));
			Assert.Equal("a.wsx \"my file.wsx\"", Platform.GetCommandLineArgsString(new[] { "Chanalyzer.exe", "a.wsx", "my file.wsx" }));
		}
	}
}
