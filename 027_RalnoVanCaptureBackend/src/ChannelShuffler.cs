using System;
using System.Collections.Generic;

namespace RalnoVan.Capture.Backend
{
    /// <summary>
    /// Puts a channel hopping list into a random order, so that adapters do not all start on the same channel.
    /// </summary>
    internal static class ChannelShuffler
    {
        private static readonly Random Random = new Random();

        /// <summary>
        /// Shuffles the list in place (Fisher-Yates).
        /// </summary>
        internal static void Shuffle<T>(IList<T> list)
        {
            lock (Random)
            {
                for (int i = list.Count - 1; i > 0; i--)
                {
                    int j = Random.Next(i + 1);
                    T swapped = list[i];
                    list[i] = list[j];
                    list[j] = swapped;
                }
            }
        }
    }
}
