/*
 * Defines event arguments that hold aliases keyed by ulong, with at most one alias per key, and a
 * BaseEvent-derived event that carries them.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.WiFi.Events
{
    public partial class NewAliasCollectionEventArgs : EventArgs
    {
        public Dictionary<ulong, string> ItsAliasCollection { get; private set; }
    }

    public class NewAliasCollectionEvent : BaseEvent<NewAliasCollectionEventArgs>
    {
    }
}
