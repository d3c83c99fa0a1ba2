/*
 * Carries one sweep's raw bytes together with its timestamp and the WsxDataElementType it was
 * stored as, extending SweepData; the two constructors differ only in whether a device identifier
 * is supplied or the default DeviceIdentifier is passed to the base.
 */
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Models;
using System;
using System.Collections.Generic;

namespace RalnoVan.Tonic.Common.Models
{
    /// <summary>
    /// Sweep data together with the type of data element it was stored as.
    /// </summary>
	public class SweepDataElement : SweepData
	{
        #region Properties

        public WsxDataElementType ItsType { get; set; }

		#endregion

		#region Constructor
		/// <summary>
		/// The base constructor runs first with the bytes and device, then the timestamp and type
		/// are assigned.
		/// </summary>
		public SweepDataElement(IEnumerable<Byte> data, DeviceIdentifier deviceIdentifier, DateTime timestamp, WsxDataElementType type)
        : base(data, deviceIdentifier)
		{
			ItsTimestamp = timestamp;
			ItsType = type;
		}

        /// <summary>
        /// For data with no known device, the base receives default(DeviceIdentifier).
        /// </summary>
        public SweepDataElement(IEnumerable<Byte> data, DateTime timestamp, WsxDataElementType type)
        : base(data, default(DeviceIdentifier))
        {
            ItsTimestamp = timestamp;
            ItsType = type;
        }
		#endregion
	}
}
