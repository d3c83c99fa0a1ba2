/*
 * Exposes only a parameterless Reset; what it clears is left to implementers.
 */
namespace RalnoVan.WiSpy.Interfaces
{
    public interface IDensityDataProcessor
    {
        void Reset();
    }
}
