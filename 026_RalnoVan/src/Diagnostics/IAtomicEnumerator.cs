using System.Collections.Generic;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// A sequence enumerated as one snapshot, so a writer on another thread cannot break the walk.
    /// </summary>
    public interface IAtomicEnumerator<T> : IEnumerable<T>
    {
    }
}
