/*
 * Read-only contract that view models import to check the recording flag.
 */
namespace RalnoVan.Inssider.Office.Interfaces
{
    public interface IRecordingFeatureEnabler
    {
        bool ItsFeatureEnabledFlag { get; }
    }
}
