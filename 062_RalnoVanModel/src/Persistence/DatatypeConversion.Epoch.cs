using System;

namespace RalnoVan.Model.Persistence
{
    /// <summary>
    /// Conversions between the stores' column values and .NET types; here the sweep time, stored as
    /// milliseconds since 1970-01-01 (062 ClassifierDatabaseManager).
    /// </summary>
    public static partial class DatatypeConversion
    {
        public static long GetMillisecondsSinceEpoch(DateTime timestamp)
        {
            return (long)(timestamp - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }
    }
}
