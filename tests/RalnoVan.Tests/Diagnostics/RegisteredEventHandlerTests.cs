using System;
using System.Collections.Generic;
using RalnoVan.Diagnostics;
using Xunit;

namespace RalnoVan.Tests.Diagnostics
{
	public class RegisteredEventHandlerTests
	{
		[Fact]
		public void RaiseReachesEveryRegisteredHandlerButNotOneThatWasRemoved()
		{
			var changed = new RegisteredEventHandler<EventArgs>();
			var calls = new List<string>();
			EventHandler<EventArgs> first = (s, e) => calls.Add("first:" + s);
			EventHandler<EventArgs> second = (s, e) => calls.Add("second:" + s);
			EventHandler<EventArgs> removed = (s, e) => calls.Add("removed:" + s);

			changed.ItsEvent += first;
			changed.MyEvent += removed;
			changed.ItsEvent += second;
			changed.ItsEvent -= removed;
			changed.Raise("view", EventArgs.Empty);

			Assert.Equal(new[] { "first:view", "second:view" }, calls);
		}
	}
}
