using System;
using System.Collections.ObjectModel;

namespace RalnoVan.Local.SweepDevice.Models
{
    /// <summary>
    /// A list that raises ListChanged after every add, remove, replace or clear.
    /// </summary>
    public class EventedList<T> : Collection<T>
    {
        public event EventHandler ListChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            ListChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            ListChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            ListChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            ListChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
