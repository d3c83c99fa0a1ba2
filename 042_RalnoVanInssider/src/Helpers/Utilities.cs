/*
 * Static helpers for stepping a number up to a larger multiple of ten and for testing whether a
 * seen interval misses a time window.
 */
using System;

namespace RalnoVan.Inssider.Helpers
{
    public class Utilities
    {
        public static int NextMultipleOfTen(int number)
        {
            // This rounds up and then adds one more step. For example, 23 gives 40 and an exact 20
            // gives 30, so the result is above the input.
            return ((int)Math.Ceiling(number / 10.0) + 1) * 10;
        }

        public static double NextMultipleOfTen(double number)
        {
            // The cast truncates toward zero before rounding, so 19.9 is treated as 19 and gives
            // 30.
            return NextMultipleOfTen((int)number);
        }

        public static bool IsOutsideTimeRange(DateTime firstSeenTime, DateTime lastSeenTime, DateTime startTime, DateTime endTime)
        {
            // Both comparisons are strict, so an interval that only touches the window's start or
            // end counts as inside.
            return firstSeenTime > endTime || lastSeenTime < startTime;
        }
    }
}
