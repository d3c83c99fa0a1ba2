/*
 * Runs the application's startup work as soon as the composition container builds this class. The
 * constructor starts a half-second timer that broadcasts a rising tick count through the event
 * aggregator, checks file associations, and queues removal of old trace and exception logs. It
 * then subscribes handlers that send user attributes to the analytics logger when background web
 * requests begin, and that restart the application on request.
 */
namespace RalnoVan.Inssider.Windows.Services
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.IO;
	using System.Timers;
	using RalnoVan.Infrastructure.Events;
	using RalnoVan.Infrastructure.Interfaces;
	using RalnoVan.Inssider.Windows.Events;
	using RalnoVan.Inssider.Windows.Helpers;
	using RalnoVan.Provisioning.Events;
	using RalnoVan.Tonic.Common.Events;
	using RalnoVan.Tonic.Common.Interfaces;
	using RalnoVan.UnilyticsLogger.Interfaces;
	using RalnoVan.Inssider.Resources;

	/// <summary>
	/// Handles things that have to happen on application startup
	/// </summary>
	[Export]
	public class AppStartUpManager
	{
		private const string UNILYTICS_USER_ATTRIBUTES_LABEL = "user_attributes";

		private readonly IAppSettingsAccessor appSettingsAtStartup;
		private readonly IEventAggregator eventAggregator;
		private readonly OptInStatusConfirmer optInStatusConfirmer;
		private readonly IUnilyticsLogger unilyticsLogger;
		private readonly IAuthService authService;

		/// <summary>
		/// Only CentralTimerOnElapsed changes this, so it counts the timer ticks since
		/// construction.
		/// </summary>
		private long currentCentralTimerTick;
		private Timer centralTimer;

		/// <summary>
		/// Initializes the <see cref="AppStartUpManager" />. Handling of app start-up.
		/// </summary>
		/// <param name="appSettingsAccessor">The application settings object.</param>
		/// <param name="eventAggregator">The event aggregator.</param>
		/// <param name="optInStatusConfirmer">The optInStatusConfirmer.</param>
		/// <param name="unilyticsLogger">The unilytics logger.</param>
		/// <param name="authService">The auth service.</param>
		[ImportingConstructor]
		public AppStartUpManager(IAppSettingsAccessor appSettingsAccessor, IEventAggregator eventAggregator, OptInStatusConfirmer optInStatusConfirmer, IUnilyticsLogger unilyticsLogger, IAuthService authService)
		{
			this.appSettingsAtStartup = appSettingsAccessor;
			this.eventAggregator = eventAggregator;
			this.optInStatusConfirmer = optInStatusConfirmer;
			this.unilyticsLogger = unilyticsLogger;
			this.authService = authService;

			// Background services start before the subscriptions, so the timer may publish ticks
			// before either handler is attached.
			this.StartBackgroundServices();
			this.SubscribeEvents();
		}

		private void StartBackgroundServices()
		{
			this.SetupCentralTimer();
			FileAssociationsHelper.EnsureAssociationsSet();
			UiDispatcher.Execute(() => this.CleanupExceptionLogger());
		}

		private void SubscribeEvents()
		{
			this.eventAggregator.GetEvent<StartBackgroundWebRequestsEvent>().Subscribe(HandleStartingOfBackgroundServices, false, null);
			this.eventAggregator.GetEvent<RestartAppEvent>().Subscribe(HandleRestartApp);
		}

		private void HandleRestartApp(bool isRestart)
		{
			// Anonymous usage data is sent before the restart, so it goes out while this process
			// is still running.
			AnonymousUsageDataSender.Send(AppSettingsProvider.GetEntryAssembly());
			RestartHandler.Restart();
		}

		private void SetupCentralTimer()
		{
			// An interval of 500 milliseconds gives two ticks per second.
			centralTimer = new Timer(500);
			centralTimer.Enabled = true;
			centralTimer.Elapsed += CentralTimerOnElapsed;
			centralTimer.Start();
		}

		private void CentralTimerOnElapsed(object sender, ElapsedEventArgs e)
		{
			// The prefix increment means the first published tick is 1, the second 2, and so on.
			this.eventAggregator.GetEvent<CentralTimerElapsedEvent>().Publish(++currentCentralTimerTick);
		}

		private void HandleStartingOfBackgroundServices(EventArgs args)
		{
			bool dogFooding = false;
			// Without a logger the method ends before it reads the active user.
			if (unilyticsLogger == null) return;
			Dictionary<string, string> userAttributes = new Dictionary<string, string>();
			// dogFooding is never set to true, so this value is always "False".
			userAttributes.Add("dogfoding", dogFooding.ToString());
			userAttributes.Add("email_address", this.authService.ActiveUser.Email);
			this.unilyticsLogger.SetCustomAttributes(UNILYTICS_USER_ATTRIBUTES_LABEL, null, userAttributes);
		}

		private void CleanupExceptionLogger()
		{
			const int NUM_DAYS_BEFORE_EXCEPTIONS_DELETED = 30;

			try
			{
				var exceptionLogDirInfo = new DirectoryInfo(RaygunHelper.GetExceptionLogDir());

				// All files in the log directory are passed, and Cleanup filters them by name and
				// age.
				this.Cleanup(exceptionLogDirInfo.GetFiles(), NUM_DAYS_BEFORE_EXCEPTIONS_DELETED);
			}
			catch (Exception fex)
			{
				// Failures such as a missing directory or a locked file are only traced, so they
				// never stop startup; one failed delete skips any remaining files.
				System.Diagnostics.Trace.WriteLine("Exception in AppStartUpManager::CleanupExceptionLogger: " + fex);
			}
		}

		private void Cleanup(FileInfo[] files, int NumDaysBeforeExceptionsDeleted)
		{
			for (int nFileIndex = 0; nFileIndex < files.Length; nFileIndex++)
			{
				FileInfo info = files[nFileIndex];

				// Delete old trace and exception logs
				if (info.Name.StartsWith(InssiderMagicStrings.TRACE_LOG_FILE_NAME_PREFIX ?? "") || info.Name.StartsWith(InssiderMagicStrings.EXCEPTION_LOG_FILE_NAME_PREFIX ?? ""))
				{
					// The cutoff is now minus 30 days, so a file created 31 days ago is deleted
					// and one created 29 days ago is kept.
					if (info.CreationTime < DateTime.Now - TimeSpan.FromDays(NumDaysBeforeExceptionsDeleted))
					{
						info.Delete();
					}
				}
			}
		}
	}
}
