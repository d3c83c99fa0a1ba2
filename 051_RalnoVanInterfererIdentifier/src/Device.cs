/*
 * Holds a device's identity, name and amplitude offset and resolution as plain get/set state. The
 * id can be given only through the constructor, so a device built with the parameterless
 * constructor keeps a null id. Clone builds a new Device with the same id and copies the name and
 * both amplitude values into it.
 */
using RalnoVan.InterfererIdentifier.Model;

namespace RalnoVan.InterfererIdentifier
{
    public class Device: IDevice
    {
        #region Private Data Members (4) 

        private float itsAmplitudeOffset;
        private float itsAmplitudeResolution;
        private long? itsId;
        private string itsName;
        
        #endregion Private Data Members 
        #region Public Constructors (2) 

        public Device() { }
        public Device(long id) { ItsId=id; }

        #endregion Public Constructors 

        #region Public Properties (4) 

        public float ItsAmplitudeOffset
        {
            get { return itsAmplitudeOffset; }
            set { itsAmplitudeOffset=value; }
        }
        public float ItsAmplitudeResolution
        {
            get { return itsAmplitudeResolution; }
            set { itsAmplitudeResolution=value; }
        }
        /// <summary>
        /// Null until the id constructor sets it, and it cannot change after construction.
        /// </summary>
        public long? ItsId
        {
            get { return itsId; }
            private set { itsId=value; }
        }
        public string ItsName
        {
            get { return itsName; }
            set { itsName=value; }
        } 

        #endregion Public Properties 
        #region Public Methods (1) 

        /// <summary>
        /// Throws InvalidOperationException for a device with a null id; otherwise the copy's
        /// fields are assigned directly in the object initializer.
        /// </summary>
        public IDevice Clone()
        {
            if (ItsId.HasValue) {
                IDevice result=new Device(itsId.Value) {
                    itsName=itsName,
                    itsAmplitudeOffset=itsAmplitudeOffset,
                    itsAmplitudeResolution=itsAmplitudeResolution,
                };
                return result; } else throw new System.InvalidOperationException("Can't clone a device with null id.");
        }


        #endregion Public Methods
    }
}
