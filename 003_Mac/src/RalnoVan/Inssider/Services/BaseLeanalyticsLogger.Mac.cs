using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Leanalytics.Helper.Interfaces;

namespace RalnoVan.Inssider.Services
{
	/// <summary>
	/// The Mac build's half of 042's logger: it takes the user's opt-in choice and the collectors
	/// that fill the session a subclass opens in Initialize.
	/// </summary>
	public abstract partial class BaseLeanalyticsLogger
	{
		protected readonly OptInStateSynchronizer _optInStateSynchronizer;
		private readonly ISystemInfoCollector _systemInfoCollector;
		private readonly IProductInfoCollector _productInfoCollector;
		private readonly IAnalyticsExceptionLogger _analyticsExceptionLogger;

		protected BaseLeanalyticsLogger(IEventAggregator eventAggregator,
			IAppSettingsAccessor settingsAccessor,
			OptInStateSynchronizer optInStateSynchronizer,
			ISystemInfoCollector systemInfoCollector,
			IProductInfoCollector productInfoCollector,
			IAnalyticsExceptionLogger analyticsExceptionLogger)
		{
			_optInStateSynchronizer = optInStateSynchronizer;
			_systemInfoCollector = systemInfoCollector;
			_productInfoCollector = productInfoCollector;
			_analyticsExceptionLogger = analyticsExceptionLogger;
		}

		/// <summary>
		/// Puts this system's and this program's facts into the session the subclass has opened.
		/// </summary>
		protected virtual void Initialize()
		{
			_systemInfoCollector.CollectSystemInfo(ItsSession);
			_productInfoCollector.CollectProductInfo(ItsSession);
		}

		partial void CollectExceptionInfo(Exception exception)
		{
			if (ItsSession != null)
			{
				_analyticsExceptionLogger.CollectExceptionInfo(exception, ItsSession);
			}
		}
	}
}
