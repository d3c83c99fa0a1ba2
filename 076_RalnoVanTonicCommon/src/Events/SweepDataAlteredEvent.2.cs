/*
 * Defines an event type whose payload carries altered sweep data elements, plus an internal lookup
 * that maps a fixed set of integer inputs to negative integers and falls back to -1 otherwise.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Tonic.Common.Models;

namespace RalnoVan.Tonic.Common.Events
{
    public class SweepDataAlteredEvent : BaseEvent<SweepDataAlteredEventArgs<SweepDataElement>> {
        internal static int MapValue(int value) {
            switch (value) {
                case 37: return -7;
                case 39: return -6;
                case 42: return -47;
                case 43: return -56;
                case 47: return -17;
                case 48: return -8;
                case 49: return -1;
                case 53: return -32;
                case 54: return -25;
                case 55: return -13;
                case 62: return -119;
                case 65: return -14;
                case 69: return -120;
            }

            // Any unlisted input, zero or negative included, returns -1; because 49 also maps to
            // -1, this result alone cannot show whether the input matched a case.
            return -1;
        }
    }
}
