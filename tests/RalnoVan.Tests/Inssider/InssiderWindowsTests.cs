using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.ExceptionHandling;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.UnilyticsLogger.Interfaces;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// 049's windows and handlers (WPF windows cannot open here: the logic under them runs).
	/// </summary>
	public class InssiderWindowsTests
	{
		/// <summary>
		/// The exception handler: once the user agrees in the exception window, the exception is reported (an
		/// exception too big to send goes as an ArgumentException holding its trace, type and message, cut to 120000
		/// characters), and the program is asked to shut down.
		/// </summary>
		[Fact]
		public void AnAgreedReportIsSentCutToSizeAndTheProgramShutsDown()
		{
			var events = new EventAggregator();
			bool shutdown = false;
			events.GetEvent<ApplicationShutdownRequestEvent>().Subscribe(args => shutdown = true, ThreadOption.PublisherThread, true);
			var logger = new SentReports();
			var handler = new AgreeingHandler(events) { Logger = logger };
			Exception thrown;
			try
			{
				throw new InvalidOperationException(new string('x', 120001));
			}
			catch (Exception ex)
			{
				thrown = ex;
			}

			handler.HandleException(thrown);

			Exception sent = Assert.Single(logger.Sent);
			Assert.IsType<ArgumentException>(sent);
			Assert.StartsWith("STACKTRACE_START", sent.Message);
			Assert.Contains(typeof(InvalidOperationException).ToString(), sent.Message);
			Assert.Equal(120000, sent.Message.Length);
			Assert.True(shutdown);
		}

		/// <summary>
		/// The settings window opens on the signal threshold of the Office signal threshold service, through the view
		/// model MEF gives it.
		/// </summary>
		[Fact]
		public void TheSettingsWindowOpensOnTheProgramsSignalThreshold()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(SettingsWindowViewModel), typeof(SignalThresholdService))))
			{
				container.ComposeExportedValue<IUnilyticsLogger>(null);

				var model = container.GetExportedValue<SettingsWindowViewModel>();

				Assert.Equal(-80, model.ItsSignalThreshold);
			}
		}

		/// <summary>The user agrees in the exception window (a WPF window, which cannot open here).</summary>
		private sealed class AgreeingHandler : WinssiderExceptionHandler
		{
			public AgreeingHandler(EventAggregator ea) : base(ea)
			{
			}

			protected override bool CanSendException() => true;
		}

		private sealed class SentReports : RemoteExceptionLogger
		{
			public readonly List<Exception> Sent = new List<Exception>();

			public SentReports() : base((string)null)
			{
			}

			protected override void SendExceptionOnly(Exception e) => Sent.Add(e);

			protected override void SendExceptionAndTags(Exception e, IList<string> tags) => Sent.Add(e);
		}
	}
}
