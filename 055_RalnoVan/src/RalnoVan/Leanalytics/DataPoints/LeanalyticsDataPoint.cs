/*
 * Base class for every typed data point, shaped for DataContract serialization. Only four members
 * carry DataMember and are written out: the key, the string value, the timestamp and a type name
 * under "datomic_type". The typed value properties are protected and have no DataMember, so none
 * of them appears in the serialized form. Subclasses set the string value and timestamp through
 * protected setters, while callers can set only the key.
 */
using System;
using System.Numerics;
using System.Runtime.Serialization;

namespace RalnoVan.Leanalytics.DataPoints {

	[DataContract]
	public class LeanalyticsDataPoint {

		private string ItsKeyString;
		private string ItsStringValueString;
		private DateTime ItsTimeStampDateTime;
		private LeanalyticsDataType ItsTypeLeanalyticsDataType;
		private bool ItsBooleanValueBoolean;
		private int ItsIntValueInt;
		private long ItsLongValueLong;
		private BigInteger ItsBigIntValueSystemNumericsBigInteger;
		private float ItsFloatValueFloat;
		private double ItsDoubleValueDouble;
		private decimal ItsBigDecValueDecimal;
		private DateTime ItsInstantValueDateTime;
		private Guid ItsUuidValueGuid;
		private Uri ItsUriValueUri;
		private byte[] ItsBytesValueByteArray;

		[DataMember(Name = "key")]
		public String ItsKey { get; set; }

		[DataMember(Name = "stringValue")]
		public String ItsStringValue { get; protected set; }

		[DataMember(Name = "timestamp")]
		public DateTime ItsTimeStamp { get; protected set; }

		/// <summary>
		/// Private and get-only, yet still written by the serializer because of the attribute; its
		/// text is whatever ItsType.ToString() returns at serialization time.
		/// </summary>
		[DataMember(Name = "datomic_type")]
		private String ItsTypeAsString {
			get { return ItsType.ToString(); }
		}

		protected LeanalyticsDataType ItsType { get; set; }

		protected bool ItsBooleanValue { get; set; }

		protected int ItsIntValue { get; set; }

		protected long ItsLongValue { get; set; }

		protected BigInteger ItsBigIntValue { get; set; }

		protected float ItsFloatValue { get; set; }

		protected double ItsDoubleValue { get; set; }

		protected decimal ItsBigDecValue { get; set; }

		protected DateTime ItsInstantValue { get; set; }

		protected Guid ItsUuidValue { get; set; }

		protected Uri ItsUriValue { get; set; }

		protected byte[] ItsBytesValue { get; set; }

	}

}
