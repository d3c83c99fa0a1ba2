using RalnoVan.Infrastructure.Enums;
using RalnoVan.WiFi.Services;
using Xunit;

namespace RalnoVan.Tests.WiFi
{
	public class MacAddressValidatorTests
	{
		[Theory]
		[InlineData("0011223344ff", "00:11:22:33:44:FF")]
		[InlineData("00-1g1:22 3", "00:11:22:3")]
		[InlineData("00112233445566", "00:11:22:33:44:55")]
		[InlineData(null, "")]
		public void OnlyTwelveHexDigitsAreKeptUpperCasedInColonPairs(string input, string expected)
		{
			Assert.Equal(expected, new MacAddressValidator().Validate(input));
		}

		[Fact]
		public void TheCaretStepsOverTheNewColonWhenTypingButNotWhenDeleting()
		{
			var validator = new MacAddressValidator();
			string text;

			Assert.Equal(3, validator.Validate("00:1", 3, out text));
			Assert.Equal("00:1", text);
			Assert.Equal(6, validator.Validate("00:11a", 5, out text));
			Assert.Equal("00:11:A", text);

			validator.ItsLastInvokedKey = Key.Backspace;
			Assert.Equal(5, validator.Validate("00:11:A", 6, out text));
			Assert.Equal("00:11:A", text);
		}
	}
}
