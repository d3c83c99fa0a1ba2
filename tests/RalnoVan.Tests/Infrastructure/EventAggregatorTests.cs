using System;
using System.Collections.Generic;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using Xunit;

namespace RalnoVan.Tests.Infrastructure
{
	public class EventAggregatorTests
	{
		[Fact]
		public void PublishReachesSubscriberOnPublisherThreadButNotAFilteredOutOne()
		{
			IEventAggregator aggregator = new EventAggregator();
			var received = new List<string>();
			var filtered = new List<string>();
			int handlerThread = -1;

			aggregator.GetEvent<ApplicationShortcutKeyRequestEvent>().Subscribe(key =>
			{
				handlerThread = Thread.CurrentThread.ManagedThreadId;
				received.Add(key);
			}, ThreadOption.PublisherThread, true);
			aggregator.GetEvent<ApplicationShortcutKeyRequestEvent>().Subscribe(key => filtered.Add(key),
				ThreadOption.PublisherThread, true, key => key.StartsWith("TimeFrame"));

			aggregator.GetEvent<ApplicationShortcutKeyRequestEvent>().Publish("SaveFile");

			Assert.Equal(new[] { "SaveFile" }, received);
			Assert.Empty(filtered);
			Assert.Equal(Thread.CurrentThread.ManagedThreadId, handlerThread);
		}

		[Fact]
		public void UnsubscribeByTokenStopsDelivery()
		{
			var aggregator = new EventAggregator();
			var evt = aggregator.GetEvent<ApplicationShortcutKeyRequestEvent>();
			var received = new List<string>();

			SubscriptionToken token = evt.Subscribe(key => received.Add(key), true);
			evt.Publish("OpenFile");
			evt.Unsubscribe(token);
			evt.Publish("SaveFile");

			Assert.Equal(new[] { "OpenFile" }, received);
			Assert.False(evt.Contains(token));
			Assert.Same(evt, aggregator.GetEvent<ApplicationShortcutKeyRequestEvent>());
		}

		[Fact]
		public void UIThreadSubscriberRunsThroughTheRegisteredDispatcher()
		{
			var aggregator = new EventAggregator();
			var dispatcher = new QueueingDispatcher();
			aggregator.RegisterDefaultDispatcher(dispatcher);
			var received = new List<string>();

			aggregator.GetEvent<ApplicationShortcutKeyRequestEvent>().SubscribeOnUIThread(key => received.Add(key), true);
			aggregator.GetEvent<ApplicationShortcutKeyRequestEvent>().Publish("SaveFile");

			Assert.Empty(received);
			dispatcher.RunQueued();
			Assert.Equal(new[] { "SaveFile" }, received);
		}

		[Fact]
		public void WeaklyHeldSubscriberIsDroppedOnceCollected()
		{
			var evt = new EventAggregator().GetEvent<ApplicationShortcutKeyRequestEvent>();
			SubscriptionToken token = SubscribeWeakly(evt);

			GC.Collect();
			GC.WaitForPendingFinalizers();
			evt.Publish("SaveFile");

			Assert.False(evt.Contains(token));
		}

		private static SubscriptionToken SubscribeWeakly(ApplicationShortcutKeyRequestEvent evt)
		{
			return evt.Subscribe(new Receiver().Receive);
		}

		private class Receiver
		{
			public void Receive(string key)
			{
			}
		}

		private class QueueingDispatcher : IDispatcherFacade
		{
			private readonly Queue<Action> _queue = new Queue<Action>();

			public void BeginInvoke(Delegate method, object arg)
			{
				_queue.Enqueue(() => method.DynamicInvoke(arg));
			}

			public void RunQueued()
			{
				while (_queue.Count > 0)
					_queue.Dequeue()();
			}
		}
	}
}
