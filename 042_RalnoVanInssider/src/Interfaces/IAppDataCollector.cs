/*
 * Declares a contract whose single method returns a dictionary mapping string keys to string
 * values.
 */
using System.Collections.Generic;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IAppDataCollector
    {
        Dictionary<string, string> CollectAppCloseData();
    }
}
