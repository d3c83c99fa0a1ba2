/*
 * Declares one method returning an integer in a caller-given range.
 */
namespace RalnoVan.Inssider.Office.ABTesting
{
    public interface IMGRandomNumberGenerator
    {
        int Next(int minValue, int maxValue);
    }
}
