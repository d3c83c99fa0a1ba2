using System;
using System.Globalization;

/// <summary>
/// Time stamps used as file names for report images and working files.
/// </summary>
internal static class DateStampProvider
{
	private static readonly object Gate = new object();
	private static long lastTicks;

	/// <summary>
	/// The local time to the tick (yyyyMMddHHmmssfffffff). Two calls never return the same stamp: a call in the same
	/// tick as the one before gets the next tick, so names made from stamps do not overwrite each other.
	/// </summary>
	public static string GetDateStamp()
	{
		long ticks;
		lock (Gate)
		{
			ticks = Math.Max(DateTime.Now.Ticks, lastTicks + 1);
			lastTicks = ticks;
		}
		return new DateTime(ticks).ToString("yyyyMMddHHmmssfffffff", CultureInfo.InvariantCulture);
	}
}
