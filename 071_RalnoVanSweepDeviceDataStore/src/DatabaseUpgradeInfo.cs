/*
 * Carries the target version string for a database upgrade.
 */
namespace RalnoVan.SweepDeviceDataStore;

public class DatabaseUpgradeInfo
{
    private string _oldVersion;

    public string ItsNewVersion { get; set; }
}
