/*
 * A session's start and end times, both settable.
 */
using System;

namespace RalnoVan.WiFi.Interfaces
{
	public interface ISession
	{
		DateTime ItsStartTime { get; set; }
		DateTime ItsEndTime { get; set; }
	}
}
