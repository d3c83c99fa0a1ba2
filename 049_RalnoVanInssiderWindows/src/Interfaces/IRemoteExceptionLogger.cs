using System;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Windows.Interfaces
{
	/// <summary>
	/// A method to log remote exceptions.
	/// </summary>
	public interface IRemoteExceptionLogger
	{
		/// <summary>
		/// Log an exception remotely. Can take a user ID and tags.
		/// </summary>
		/// <param name="e">Exception to log</param>
		/// <param name="userId">Optional. User ID</param>
		/// <param name="tags">Optional. List of tags</param>
		void Log(Exception e, string userId = null, IList<string> tags = null);
	}
}
