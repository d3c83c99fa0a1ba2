namespace RalnoVan.Core.IO {
    using System;
    using RalnoVan.Model;

    public sealed partial class SweepData
    {
        /// <summary>
        /// The model's time-capped lists name the timestamp MyTimestamp; it is this sweep's
        /// ItsTimestamp.
        /// </summary>
        DateTime ITimedData.MyTimestamp
        {
            get { return this.ItsTimestamp; }
            set { this.ItsTimestamp = value; }
        }
    }
}
