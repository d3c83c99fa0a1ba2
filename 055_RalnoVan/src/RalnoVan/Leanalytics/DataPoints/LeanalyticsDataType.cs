/*
 * Models a fixed set of data-point value kinds, from strings, booleans and several numeric forms
 * to instants, UUIDs, URIs and raw bytes, as shared static readonly instances of a sealed class
 * holding a private name and integer value.
 */
using System;

namespace RalnoVan.Leanalytics.DataPoints
{
    public sealed class LeanalyticsDataType
    {
        public static readonly LeanalyticsDataType String;
		public static readonly LeanalyticsDataType Boolean;
		public static readonly LeanalyticsDataType Long;
		public static readonly LeanalyticsDataType BigInt;
		public static readonly LeanalyticsDataType Float;
		public static readonly LeanalyticsDataType Double;
		public static readonly LeanalyticsDataType BigDec;
		public static readonly LeanalyticsDataType Instant;
		public static readonly LeanalyticsDataType Uuid;
		public static readonly LeanalyticsDataType Uri;
		public static readonly LeanalyticsDataType Bytes;

		private readonly string name;

		private readonly int value;
	}
}
