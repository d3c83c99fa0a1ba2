/*
 * Immutable pair of a head time and a time span; the fields are set once by the constructor.
 */
using System;


namespace RalnoVan.Controller
{
    public struct TimeDescriptor
    {
        #region Fiels and Properties

        public readonly DateTime ItsHeadTime;
        public readonly TimeSpan ItsTimeSpan;
        #endregion


        #region Constructors

        public TimeDescriptor(DateTime headTime, TimeSpan timeSpan)
        {
            this.ItsHeadTime = headTime;
            this.ItsTimeSpan = timeSpan;
        }
        #endregion
    }

}
