/*
 * Exposes a legacy alias file flag and legacy access point aliases keyed by ulong.
 */
using System.Collections.Generic;

namespace RalnoVan.Cloud.Interfaces
{
    public interface ILegacyApAliasService
    {
        bool ItsHasLegacyAliasFileFlag { get; }
        Dictionary<ulong, string> GetLegacyApAliases();
    }
}
