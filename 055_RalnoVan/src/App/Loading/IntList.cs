/*
 * Growable list of ints that appends values and hands back a trimmed copy of them.
 */
using System;

namespace App.Loading
{
    internal class IntList
    {
        private int[] items;
        private int count;

        public int Count
        {
            get { return count; }
        }

        public int this[int index]
        {
            get { return items[index]; }
        }

        public IntList()
        {
            items = new int[16];
        }

        /// <summary>
        /// Doubles storage when full, starting from 16 slots, so the 17th add grows it to 32;
        /// returns the index the value was stored at.
        /// </summary>
        public int Add(int value)
        {
            if (count == items.Length)
            {
                var grown = new int[count * 2];
                Array.Copy(items, 0, grown, 0, count);
                items = grown;
            }

            items[count] = value;
            return count++;
        }

        public int[] ToArray()
        {
            var result = new int[count];
            Array.Copy(items, 0, result, 0, count);
            return result;
        }
    }
}
