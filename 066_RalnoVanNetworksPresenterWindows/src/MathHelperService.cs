using System;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// Linear maps between value ranges and array indices.
    /// </summary>
    internal static class MathHelperService
    {
        /// <summary>
        /// Maps a value of 0..range onto an index of an array of arraySize entries (0 for an empty
        /// range, the last index at or above the range).
        /// </summary>
        public static int LinearTransformToArraySize(int value, int arraySize, int range)
        {
            if (range <= 0 || arraySize <= 0) return 0;
            int index = (int)((long)value * arraySize / range);
            return Math.Max(0, Math.Min(arraySize - 1, index));
        }
    }
}
