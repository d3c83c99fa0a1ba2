using System;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model.Events
{
	/// <summary>
	/// The span a data window now shows and the session (interval) it was altered for; a sweep
	/// window publishes one per interval, so views of either sweep kind act only on their own.
	/// A sweep window names no data source.
	/// </summary>
	public class DataWindowPlayInfo : DataWindowAlteredEventArgs
	{
		public DataWindowPlayInfo(TimeSpan windowSpan, ISessionInfo sessionInfo) : base(null, sessionInfo)
		{
			ItsTimeSpan = windowSpan;
		}

		public TimeSpan ItsTimeSpan { get; private set; }
	}
}
