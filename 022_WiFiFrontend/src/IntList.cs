/*
 * A growable list of ints: Add appends, doubling the backing array when it is full, and ToArray
 * copies out exactly Count items.
 */
using System;

internal sealed class IntList
{
    private int[] items;
    private int count;

    public IntList()
    {
        items = new int[16];
    }

    public int Count
    {
        get { return count; }
    }

    public int this[int index]
    {
        get { return items[index]; }
    }

    /// <summary>
    /// Returns the index where the value was stored; capacity grows 16, 32, 64 as items are added.
    /// </summary>
    public int Add(int value)
    {
        if (count == items.Length)
        {
            int[] grown = new int[count * 2];
            Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }
        items[count] = value;
        return count++;
    }

    public int[] ToArray()
    {
        int[] result = new int[count];
        Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
