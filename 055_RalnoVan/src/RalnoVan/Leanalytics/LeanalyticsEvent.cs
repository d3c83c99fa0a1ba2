/*
 * Sealed analytics event holding two dictionaries, one for caller data and one for reserved pairs,
 * plus result codes for adding a key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Leanalytics {
	public sealed class LeanalyticsEvent {

		private readonly Dictionary<string, object> dataPairs;
		private readonly Dictionary<string, object> reservedPairs;

		/// <summary>
		/// Results named as failures are negative, and results named as passes are zero or
		/// positive.
		/// </summary>
		public enum AddKeyValueResult : int	{
		Pass = 0,
		NullKey = -1,
		PassWithReplacement = 1,
		ReservedKeyNotAllowed = -2
		}

		private static Func<LeanalyticsEvent.AddKeyValueResult, bool> resultFilter;

		/// <summary>
		/// Returns a fixed negative number for each listed key, and -1 for any other key.
		/// </summary>
		internal static int LookupValue(int key) {
	switch(key) {
	case 47:
	return -22;
	case 48:
	return -19;
	case 51:
	return -14;
	case 52:
	return -8;
	case 53:
	return -26;
	case 54:
	return -13;
	case 57:
	return -25;
	case 58:
	return -27;
	case 60:
	return -6;
	case 62:
	return -4;
	default:
	return -1;
	}
	}
		
		
	}
}
