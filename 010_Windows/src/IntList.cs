using System;

/// <summary>
/// Growable list of ints that starts with room for 16 items and doubles its capacity when full.
/// </summary>
internal class IntList
{
    private int[] _items;
    private int _count;

    public int Count
    {
        get { return _count; }
    }

    public int this[int index]
    {
        get { return _items[index]; }
    }

    public IntList()
    {
        _items = new int[16];
    }

    public int Add(int value)
    {
        // Capacity is never zero here because the constructor allocates 16, so doubling always
        // grows it.
        if (_count == _items.Length)
        {
            int[] grown = new int[_count * 2];
            Array.Copy(_items, 0, grown, 0, _count);
            _items = grown;
        }
        _items[_count] = value;
        // Returns the index the value was stored at, then bumps the count.
        return _count++;
    }

    public int[] ToArray()
    {
        int[] result = new int[_count];
        Array.Copy(_items, 0, result, 0, _count);
        return result;
    }
}
