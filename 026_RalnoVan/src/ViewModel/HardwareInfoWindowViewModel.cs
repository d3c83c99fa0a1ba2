/*
 * Exposes the active sweep device's identity and calibration values as bindable strings for a
 * hardware information window. The constructor stores the SweepDeviceManager and immediately calls
 * UpdateDeviceIdentifierData. That method reads the active device's identifier, formats each value
 * through a shared resource format string, and assigns the results to change-notifying properties.
 * Two hardware versions switch the window to a taller layout with a WiPry flag, and may replace
 * the serial number with values from a WiPrySweepDevice. Calibration text is built last, from the
 * device's amplitude resolution and offset.
 */
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.WiPry.Models;
using RalnoVan.WiPry.Services;
using RalnoVan.WiSpy.Configs;
using System;

namespace RalnoVan.ViewModel
{
    public class HardwareInfoWindowViewModel : NotificationObject
    {
        /// <summary>
        /// Source of the active sweep device; every value shown is read from its
        /// ItsActiveSweepDevice at the moment UpdateDeviceIdentifierData runs, not cached between
        /// calls.
        /// </summary>
        private SweepDeviceManager sweepDeviceManager;
        private string productNameString;
        private string productIdString;
        private string versionNumberString;
        private string candidateString;
        private string serialNumberString;
        private string calibrationDataString;
        private bool isWipryHardwareFlag;
        private double windowHeight;

        public string ItsProductName
        {
            get { return this.productNameString; }
            set
            {
                // An equal value returns early, so reassigning the same text raises no
                // PropertyChanged event; the other setters in this class follow the same pattern.
                if (value == this.productNameString)
                    return;
                this.productNameString = value;
                RaisePropertyChanged("ItsProductName");
            }
        }

        public string ItsProductId
        {
            get { return this.productIdString; }
            set
            {
                if (value == this.productIdString)
                    return;
                this.productIdString = value;
                RaisePropertyChanged("ItsProductId");
            }
        }

        public string ItsVersionNo
        {
            get { return this.versionNumberString; }
            set
            {
                if (value == this.versionNumberString)
                    return;
                this.versionNumberString = value;
                RaisePropertyChanged("ItsVersionNo");
            }
        }

        public string ItsCandidate
        {
            get { return this.candidateString; }
            set
            {
                if (value == this.candidateString)
                    return;
                this.candidateString = value;
                RaisePropertyChanged("ItsCandidate");
            }
        }

        public string ItsSerialNumber
        {
            get { return this.serialNumberString; }
            set
            {
                if (value == this.serialNumberString)
                    return;
                this.serialNumberString = value;
                RaisePropertyChanged("ItsSerialNumber");
            }
        }

        public string ItsCalibrationData
        {
            get { return this.calibrationDataString; }
            set
            {
                if (value == this.calibrationDataString)
                    return;
                this.calibrationDataString = value;
                RaisePropertyChanged("ItsCalibrationData");
            }
        }
        public bool ItsIsWipryHardwareFlag
        {
            get
            {
                return this.isWipryHardwareFlag;
            }
            set
            {
                if (value == this.isWipryHardwareFlag)
                    return;

                this.isWipryHardwareFlag = value;
                RaisePropertyChanged("ItsIsWipryHardwareFlag");
            }
        }

        public double ItsWindowHeight
        {
            get
            {
                return this.windowHeight;
            }
            set
            {
                if (value == this.windowHeight)
                    return;

                this.windowHeight = value;
                RaisePropertyChanged("ItsWindowHeight");
            }
        }

        /// <summary>
        /// UpdateDeviceIdentifierData runs here, so ItsActiveSweepDevice must already be set when
        /// the view model is created, and the properties are filled before any view binds to them.
        /// </summary>
        public HardwareInfoWindowViewModel(SweepDeviceManager sweepDeviceManager)
        {
            this.sweepDeviceManager = sweepDeviceManager;
            UpdateDeviceIdentifierData();
        }

        public void UpdateDeviceIdentifierData()
        {
            var deviceIdentifier = this.sweepDeviceManager.ItsActiveSweepDevice.ItsDeviceIdentifier;
            if (deviceIdentifier.Equals(null))
                return;

            // Each value goes through HardwareInfoWindowValueFormat; the numeric product id and
            // firmware version are converted to strings first.
            ItsProductId = string.Format(Properties.Resources.HardwareInfoWindowValueFormat, deviceIdentifier.ItsPid.ToString());
            ItsProductName = string.Format(Properties.Resources.HardwareInfoWindowValueFormat, deviceIdentifier.ItsProductString);
            ItsVersionNo = string.Format(Properties.Resources.HardwareInfoWindowValueFormat, deviceIdentifier.ItsFirmwareVersion.ToString());
            ItsSerialNumber = string.Format(Properties.Resources.HardwareInfoWindowValueFormat, deviceIdentifier.ItsSerialNumber);
            // 190 is the base height; it is raised to 280 below only for the Wipry5x and
            // WipryReloaded hardware versions.
            ItsWindowHeight = 190;
            if (deviceIdentifier.ItsHardwareVersion == RalnoVan.WiSpy.Enums.HardwareVersion.Wipry5x || deviceIdentifier.ItsHardwareVersion == RalnoVan.WiSpy.Enums.HardwareVersion.WipryReloaded)
            {
                // The cast yields null for a device of another type; then the serial number keeps
                // the identifier's value and ItsCandidate is not set, although the flag and height
                // below still change.
                WiPrySweepDevice wiPrySweepDevice = this.sweepDeviceManager.ItsActiveSweepDevice as WiPrySweepDevice;
                if (wiPrySweepDevice != null)
                {
                    // Replaces the serial number assigned above with the device's silicon id.
                    ItsSerialNumber = string.Format(Properties.Resources.HardwareInfoWindowValueFormat, wiPrySweepDevice.ItsSiliconId);
                    ItsCandidate = string.Format(Properties.Resources.HardwareInfoWindowValueFormat, wiPrySweepDevice.ItsCandidate);
                }
                ItsIsWipryHardwareFlag = true;
                ItsWindowHeight = 280;
            }
            float amplitudeResolutionDbGain = this.sweepDeviceManager.ItsActiveSweepDevice.ItsAmplitudeResolutionDbm;
            // N4 gives four decimals with current-culture group separators, so 0.5 becomes 0.5000
            // and 1234.5 becomes 1,234.5000 in an English culture; the offset below uses the
            // default float format instead.
            var dbrGain = amplitudeResolutionDbGain.ToString("N4");
            float amplitudeOffsetDbRef = this.sweepDeviceManager.ItsActiveSweepDevice.ItsAmplitudeOffsetDbm;
            var dbmRef = amplitudeOffsetDbRef.ToString();
            // The resolution text fills the first placeholder of CalibrationDataFormat and the
            // offset text the second.
            ItsCalibrationData = String.Format(Properties.Resources.CalibrationDataFormat, dbrGain, dbmRef);
        }
    }
}
