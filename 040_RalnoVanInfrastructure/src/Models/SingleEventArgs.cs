/*
 * Wraps one value of any type as event arguments; the constructor sets it once and ItsValue reads
 * it.
 */
#region

using System;

#endregion

namespace RalnoVan.Infrastructure.Models
{
    public class SingleEventArgs<T> : EventArgs
    {
        private T _value;

        public T ItsValue
        {
            get => _value;
            private set => _value = value;
        }

        public SingleEventArgs(T value) =>
            ItsValue = value;
    }
}
