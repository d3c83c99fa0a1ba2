/*
 * Exposes a legacy alias file flag and legacy AP aliases keyed by ulong.
 */
using System.Collections.Generic;

namespace RalnoVan.Inssider.Cloud.Interfaces
{
    public interface ILegacyApAliasService
    {
        bool ItsHasLegacyAliasFileFlag { get; }

        Dictionary<ulong, string> GetLegacyApAliases();
    }
}
