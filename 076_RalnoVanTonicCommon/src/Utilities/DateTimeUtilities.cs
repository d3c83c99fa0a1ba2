/*
 * Converts between DateTime values and milliseconds counted from midnight on January 1st 1970,
 * rejecting inputs before that point.
 */
#region Using directives

using System;

#endregion

namespace RalnoVan.Tonic.Common.Utilities
{
    public static class DateTimeUtilities
    {
        #region Fields

        /// <summary>
        /// The epoch has DateTimeKind Unspecified, and DateTime subtraction ignores Kind, so a
        /// local time is measured as though it were UTC.
        /// </summary>
        private static DateTime _epochStart = new DateTime(1970, 1, 1); //Midnight January 1st, 1970

        #endregion

        #region Methods

        public static long GetMillisecondsSinceEpoch(DateTime dateTime)
        {
            //The given date time must be UTC.
            if (dateTime < _epochStart) 
                throw new ArgumentOutOfRangeException("dateTime", "Date time must fall on or after January 1st, 1970 UTC.");

            var timeSpan = dateTime - _epochStart;
            // The cast drops fractional milliseconds, so 1970-01-01 00:00:01.5 gives 1500.
            return (long)timeSpan.TotalMilliseconds;
        }

        public static DateTime GetDateTimeFromMilliseconds(double millisecondsSinceEpoch)
        {
            if (millisecondsSinceEpoch < 0) 
                throw new ArgumentOutOfRangeException("millisecondsSinceEpoch", "Milliseconds must be greater than or equal to zero.");

            // For example 86400000 milliseconds gives midnight on January 2nd 1970.
            return _epochStart.AddMilliseconds(millisecondsSinceEpoch);
        }

        #endregion
    }
}
