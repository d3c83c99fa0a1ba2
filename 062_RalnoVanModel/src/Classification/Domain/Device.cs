/*
 * Holds a device's name and amplitude settings. Only the long constructor sets the id, and Clone
 * copies every field into a new Device with that same id.
 */
using System;

namespace RalnoVan.Model.Classification.Domain
{
    public class Device
    {
        public Device()
        {
        }
        public Device(long id)
        {
            ItsId = id;
        }

        public float ItsAmplitudeOffset { get; set; }
        public float ItsAmplitudeResolution { get; set; }
        public long? ItsId { get; private set; }
        public string ItsName { get; set; }

        public Device Clone()
        {
            // Cloning needs an id, so a device made with the parameterless constructor throws
            // here, and ClassifierSample.Clone throws with it.
            if (ItsId != null)
            {
                var result = new Device(ItsId.Value);
                result.ItsAmplitudeOffset = ItsAmplitudeOffset;
                result.ItsAmplitudeResolution = ItsAmplitudeResolution;
                result.ItsName = ItsName;
                return result;
            }
            else
                throw new NullReferenceException("Cannot clone device with no data store value.");
        }
    }
}
