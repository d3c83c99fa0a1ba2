using RalnoVan.Infrastructure.Services;
using Xunit;

namespace RalnoVan.Tests.Infrastructure
{
	public class HtmlBuilderTests
	{
		[Fact]
		public void BuildsAPageWithItsBlocksInsideTheBody()
		{
			var page = new HtmlBuilder("Survey")
				.AppendH1("Networks")
				.AppendUnorderedList(new[] { "alpha", "beta" })
				.Build();

			Assert.Equal("<title>Survey</title><body><h1 class=''>Networks</h1><ul><li>alpha<li>beta</ul>\n</body>",
				page.Replace("\r\n", "\n"));
		}
	}
}
