using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class AccessPointDetails
    {
        /// <summary>
        /// The access point's place in its network group's list: its id.
        /// </summary>
        public int ItsIndex
        {
            get { return ItsId; }
            set { ItsId = value; }
        }

        public int Health { get; set; }

        /// <summary>
        /// Puts the radio in the slot of its band (2.4, 5 or 6 GHz); a radio of no such band is
        /// left out.
        /// </summary>
        public void AddApRadio(IApRadioDetails radio)
        {
            switch (radio.ChannelBand)
            {
                case ChannelBand.TwoPointFourGHz:
                    this.AddG(radio);
                    break;
                case ChannelBand.FiveGHz:
                    this.AddA(radio);
                    break;
                case ChannelBand.SixGHz:
                    ItsSixGhzRadio = radio;
                    break;
            }
        }
    }
}
