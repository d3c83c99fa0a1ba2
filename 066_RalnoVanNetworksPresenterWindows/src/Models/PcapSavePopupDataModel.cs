/*
 * Plain holder for one option in a pcap save popup: its name, visibility and availability flags,
 * and option type. It has no logic.
 */
namespace RalnoVan.NetworksPresenter.Windows.Models
{
    using Enums;

    public class PcapSavePopupDataModel
    {
        #region Public Properties
        public string ItsName
        {
            get; set;
        }

        public bool ItsVisibility
        {
            get; set;
        }

        public bool ItsAvailability
        {
            get; set;
        }

        public PcapSaveOptionsEnum ItsOptionType
        {
            get; set;
        }
        #endregion
    }
}
