using System.Collections.Generic;
using System.Linq;
using RalnoVan.Diagnostics;
using Xunit;

namespace RalnoVan.Tests.Diagnostics
{
	public class SizeCappedListTests
	{
		private sealed class RecordingList : SizeCappedList<int>
		{
			public readonly List<int> Dropped = new List<int>();

			public RecordingList(int sizeCap) : base(sizeCap)
			{
			}

			protected override void ProcessModifiedData(List<int> added, List<int> removed)
			{
				Dropped.AddRange(removed);
			}
		}

		[Fact]
		public void AddingPastTheCapDropsTheOldestEntriesAndReportsThem()
		{
			var buffer = new RecordingList(3);

			buffer.Add(1);
			buffer.AddRange(new[] { 2, 3, 4, 5 });

			Assert.Equal(new[] { 3, 4, 5 }, buffer.ToArray());
			Assert.Equal(new[] { 1, 2 }, buffer.Dropped);
		}
	}
}
