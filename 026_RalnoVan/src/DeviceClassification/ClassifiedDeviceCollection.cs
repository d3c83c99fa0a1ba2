using System;
using System.Collections.Generic;

namespace RalnoVan.DeviceClassification
{
    /// <summary>
    /// The classified devices shown at one time; one entry per signature and frequency.
    /// </summary>
    public sealed class ClassifiedDeviceCollection : List<ClassifiedDevice>
    {
        /// <summary>
        /// Adds the device unless one of the same signature name and frequency is held; that one
        /// then takes the new amplitude, score and name and is marked as updated now.
        /// </summary>
        /// <returns>true when the device was added</returns>
        public bool AddUnique(ClassifiedDevice transmitter)
        {
            foreach (ClassifiedDevice device in this)
            {
                if (!device.MyClassifierSignature.MyName.Equals(transmitter.MyClassifierSignature.MyName) ||
                    device.MyFrequency != transmitter.MyFrequency)
                    continue;

                device.MyAmplitude = transmitter.MyAmplitude;
                device.MyScore = transmitter.MyScore;
                device.MyName = transmitter.MyName;
                device.MyLastUpdateTime = DateTime.Now;
                return false;
            }
            Add(transmitter);
            return true;
        }
    }
}
