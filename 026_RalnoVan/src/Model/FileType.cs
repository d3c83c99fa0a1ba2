/*
 * Enumerates three kinds of data source: Recording, Device and Network.
 */
using RalnoVan.WiSpy;
using RalnoVan.Model.Utils;

namespace RalnoVan.Model
{
    public enum FileType
    {
        Recording,
        Device,
        Network
    }
}
