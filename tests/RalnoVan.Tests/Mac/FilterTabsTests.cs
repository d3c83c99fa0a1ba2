extern alias Mac;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Mac::Inssider.Filters.Mac;
using Mac::RalnoVan.Inssider.Models;
using Mac::RalnoVan.Inssider.Services;
using Xunit;

namespace RalnoVan.Tests.Mac
{
	/// <summary>
	/// The Mac filter bar (006 FilterSelectorsViewModel on 042's base) puts each typed filter in the
	/// shared tab list (003 FilterTabsHandler) that the filter tab strip draws.
	/// </summary>
	public class FilterTabsTests
	{
		[Fact]
		public void TypedFiltersBecomeTabsARepeatReselectsItsTabAndClosingATabRemovesIt()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(FilterSelectorsViewModel), typeof(FilterTabsHandler))))
			{
				var viewModel = container.GetExportedValue<FilterSelectorsViewModel>();
				var tabs = container.GetExportedValue<FilterTabsHandler>().ItsFilterTabs;

				viewModel.AddSsidFilter("Office");
				viewModel.AddMacAddressFilter("00:11:22");
				viewModel.AddChannelFilter("  ");
				Assert.Equal(new[] { "Office", "00:11:22" }, tabs.Select(t => t.ItsTitle));

				var flashed = false;
				tabs[0].PropertyChanged += (s, e) => flashed |= e.PropertyName == "ItsReselectFlag" && tabs[0].ItsReselectFlag;
				viewModel.AddSsidFilter(" office");
				Assert.True(flashed);
				Assert.Equal(2, tabs.Count);
				// The same text for another field is another filter.
				viewModel.AddSignalFilter("Office");
				Assert.Equal(3, tabs.Count);

				tabs[1].Remove();
				Assert.Equal(new[] { "Office", "Office" }, tabs.Select(t => t.ItsTitle));
				Assert.Equal(Mac::RalnoVan.Inssider.Enums.FilterElementType.Signal, ((FilterQuery)tabs[1].ItsTag).ItsFilterElementType);
			}
		}
	}
}
