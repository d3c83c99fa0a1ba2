using System;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model.Events
{
	/// <summary>
	/// Names the data source and the session whose window was altered; subscribers act only on
	/// their own session.
	/// </summary>
	public class DataWindowAlteredEventArgs : EventArgs
	{
		public DataWindowAlteredEventArgs(string dataSourceName, ISessionInfo sessionInfo)
		{
			ItsDataSourceName = dataSourceName;
			ItsSessionInfo = sessionInfo;
		}

		public string ItsDataSourceName { get; private set; }

		public ISessionInfo ItsSessionInfo { get; private set; }

		/// <summary>The start (head) the window now has.</summary>
		public DateTime SessionStart { get; set; }
	}
}
