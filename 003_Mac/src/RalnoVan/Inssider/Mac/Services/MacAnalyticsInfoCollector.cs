using System;
using System.ComponentModel.Composition;
using Foundation;
using RalnoVan.Leanalytics.DataPoints;
using RalnoVan.Leanalytics.Helper.Interfaces;
using RalnoVan.Leanalytics.Interfaces;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Inssider.Mac.Services
{
	/// <summary>
	/// The Mac logger's collectors: this machine's facts (as the runtime reports them), the
	/// program's version from its Info.plist and an exception's type and message, each queued in
	/// the session as a data point.
	/// </summary>
	[Export(typeof(ISystemInfoCollector))]
	[Export(typeof(IProductInfoCollector))]
	[Export(typeof(IAnalyticsExceptionLogger))]
	public class MacAnalyticsInfoCollector : ISystemInfoCollector, IProductInfoCollector, IAnalyticsExceptionLogger
	{
		public void CollectSystemInfo(ISession session)
		{
			Queue(session, "os_version", Environment.OSVersion.VersionString);
			Queue(session, "clr_version", Environment.Version.ToString());
			Queue(session, "processor_count", Environment.ProcessorCount.ToString());
		}

		public void CollectProductInfo(ISession session)
		{
			Queue(session, "product_version", NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleShortVersionString")?.ToString());
		}

		public void CollectExceptionInfo(Exception exception, ISession session)
		{
			Queue(session, "exception", exception.GetType().FullName + ": " + exception.Message);
		}

		private static void Queue(ISession session, string key, string value)
		{
			session.QueueDataPoint(new StringDataPoint { ItsKey = key, ItsValue = value });
		}
	}
}
