using System;

namespace wyDay.TurboActivate {
    /// <summary>
    /// Flags for key storage and activation options.
    /// Mix and match flags to suit your needs.
    /// </summary>
    [Flags]
    public enum TA_Flags : uint {
        /// <summary>
        /// Storage is global to all users on the machine.
        /// </summary>
        TA_SYSTEM = 0x01,
        /// <summary>
        /// Storage is user specific
        /// </summary>
        TA_USER = 0x02,

        /// <summary>
        /// Don't allow running in a virtual machine (a genuine activation only)
        /// </summary>
        TA_DISALLOW_VM = 0x04,

        /// <summary>
        /// Allow unverified trials.
        /// </summary>
        TA_UNVERIFIED_TRIAL = 0x10,

        /// <summary>
        /// Allow verified trials.
        /// </summary>
        TA_VERIFIED_TRIAL = 0x20
    }
}
