using RalnoVan.Model.Classification.Domain;
using RalnoVan.Diagnostics;
using System;

namespace RalnoVan.Controller.DeviceClassification
{
    /// <summary>
    /// A locking list of classified devices.
    /// </summary>
    public class ClassifiedDeviceCollection : LockingList<ClassifiedDevice>
    {
        public ClassifiedDeviceCollection()
        {
        }

        #region Reverse List Functions

        /// <summary>
        /// Adds the device, or updates the matching one already in the list
        /// </summary>
        /// <param name="transmitter"></param>
        /// <returns>whether or not it was a unique entry</returns>
        public bool AddUnique(ClassifiedDevice transmitter)
        {
            // A device matches when it has the same classifier name and exactly equal float
            // frequency. A match keeps its own index and classifier, and only its amplitude,
            // score, time and name are refreshed.
            bool isNewDevice = true;
            for (int i = 0; i < Count; i++)
            {
                if (transmitter.ItsClassifier.ItsName.Equals(this[i].ItsClassifier.ItsName) &&
                    transmitter.MyFrequency == this[i].MyFrequency)
                {
                    this[i].MyAmplitude = transmitter.MyAmplitude;
                    this[i].MyScore = transmitter.MyScore;
                    this[i].MyLastUpdateTime = DateTime.Now;
                    this[i].MyName = transmitter.MyName;
                    isNewDevice = false;
                    break;
                }
            }
            if (isNewDevice)
                Add(transmitter);
            return isNewDevice;
        }

        /// <summary>
        /// This returns the first device with the classifier's name and exactly this frequency, or
        /// null if none matches.
        /// </summary>
        public ClassifiedDevice Find(Classifier classifier, float freq)
        {
            foreach (ClassifiedDevice t in this)
            {
                if (!t.ItsClassifier.ItsName.Equals(classifier.ItsName))
                    continue;
                if (t.MyFrequency != freq)
                    continue;
                return t;
            }
            return null;
        }

        /// <summary>
        /// Removes a specified device by name/type and frequency
        /// </summary>
        /// <param name="classifier"></param>
        /// <param name="freq"></param>
        /// <returns>Whether or not the device existed in the list already</returns>
        public bool Remove(Classifier classifier, float freq)
        {
            bool found = false;
            ClassifiedDevice remove = Find(classifier, freq);
            if (remove != null)
            {
                // This removes the instance found by Find, which is the first match only.
                base.Remove(remove);
                found = true;
            }
            return found;
        }

        #endregion
    }
}
