/*
 * Carries a radio MAC, held as a ulong, and its alias; both setters are private.
 */
using System;

namespace RalnoVan.WiFi.Events
{
    public partial class AliasModifiedEventArgs : EventArgs
    {
        public ulong ItsRadioMacUlong { get; private set; }

        public string ItsAlias { get; private set; }
    }
}
