/*
 * Exposes a delegate through a Target property that holders read on demand.
 */
using System;

namespace RalnoVan.Infrastructure.Events
{
    public interface IDelegateReference
    {
        Delegate Target { get; }
    }
}
