/*
 * Maps a HardwareVersion to the device name shown to users, with several versions sharing one name
 * and any version not listed yielding an empty string.
 */
#region Using directives

using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using System.ComponentModel.Composition;
using RalnoVan.Tonic.Common.Interfaces;
using System.Resources;
using RalnoVan.Tonic.Common.Properties;

#endregion

namespace RalnoVan.Tonic.Common.Utilities
{
    public static class ModelUtilities
    {
        #region Methods

        public static string GetFriendlyDeviceNameBasedOnHardwareVersion(HardwareVersion hardwareVersion)
        {
            switch (hardwareVersion)
            {
                case HardwareVersion.Gen1:
                // Gen1 and Gen1A fall through to the same name.
                case HardwareVersion.Gen1A: return "WiSpy 2.4i";
                case HardwareVersion.WiSpyDBx: return "WiSpy Spectrum7";
                case HardwareVersion.WiSpyDBExpert: return "WiSpy Spectrum7 Pro";
                case HardwareVersion.WiSpy900x:
                case HardwareVersion.WiSpyDBxGen2_1:
                // Three different hardware versions all report the same friendly name, so the name
                // alone cannot tell them apart.
                case HardwareVersion.WiSpyDBx900: return "WiSpy Air24 Spectrum";
                case HardwareVersion.WiSpy900: return "WiSpy 900i";
                case HardwareVersion.WiSpyDBxGen2_3: return "WiSpy Air Gen2";
                case HardwareVersion.WiSpy_6GHz: return "WiSpy Air WiFi 6 Spectrum";
                case HardwareVersion.WiSpyPlus: return "WiSpy Air Spectrum Business Plus";
                // Any unlisted value, including an integer cast to HardwareVersion that has no
                // named member, returns an empty string rather than null.
                default: return "";
            }
        }

        #endregion
    }
}
