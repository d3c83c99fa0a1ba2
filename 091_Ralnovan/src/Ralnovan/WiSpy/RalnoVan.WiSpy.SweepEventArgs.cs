/*
 * Carries one SweepData to the handlers of a sweep event; the data is set once in the constructor
 * and exposed read-only.
 */
namespace RalnoVan.WiSpy
{
    using RalnoVan.Core.IO;
    using System;

    public class SweepEventArgs : EventArgs
    {
        private SweepData _sweepData;

        public SweepData Data
        {
            get
            {
                return this._sweepData;
            }
        } 

        public SweepEventArgs(SweepData sweepData)
        {
            this._sweepData = sweepData;
        }
    }
}
