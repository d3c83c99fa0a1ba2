using System;

using RalnoVan.WiFi;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// Interface for editing of AP names and seeing when an AP was first seen
    /// 
    /// Radio driven values are returned from contained IApRadioDetails
    /// </summary>
    public interface IAccessPointDetails
    {
        //
        // user editable interfaces
        //
        int ItsId { get; set; }

        string ItsAlias { get; set; }

        //
        // calculated values
        //

        string ItsVendor { get; set; }  // vendor is handled in the AP scope since it potentially takes values from all radios
        /// <summary>
        /// Read-only through this interface, so only the implementing class sets the first-seen
        /// time.
        /// </summary>
        DateTime ItsFirstSeenDateTime { get; }

        /// <summary>
        /// One radio slot per band, each settable on its own.
        /// </summary>
        IApRadioDetails ItsTwoFourGhzRadio { get; set; }
        IApRadioDetails ItsFiveGhzRadio { get; set; }
        IApRadioDetails ItsSixGhzRadio { get; set; }

        /// <summary>
        /// The health the site topology gives the access point; 0 while none is given.
        /// </summary>
        int Health { get; set; }
    }


}
