/*
 * Records a chosen network grouping together with whether the view menu or the buttons supplied
 * that choice.
 */
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.Inssider.Models
{
    public class NetworkGroupTypeSelectionInfo
    {
        public RalnoVan.WiFi.Enums.GroupType ItsGroupType { get;  private set; }
        public RalnoVan.Inssider.Models.Enums.GroupTypeSelectionSourceType ItsSelectionSourceType { get;  private set; }
    }
}
