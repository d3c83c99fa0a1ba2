/*
 * Holds the frequency axis of a view: the lowest and highest frequency in MHz and how many points
 * span them. AbstractDensityController fills it from the session info and assigns it to the
 * density view.
 */
namespace RalnoVan.Controller
{
    public class FrequencyDescriptor
    {
        #region Fields and Properties

        float _itsMaxFrequencyMhz;
        public float ItsMaxFrequencyMhz
        {
            get { return _itsMaxFrequencyMhz; }
            set { _itsMaxFrequencyMhz = value; }
        }

        float _itsMinFrequencyMhz;
        public float ItsMinFrequencyMhz
        {
            get { return _itsMinFrequencyMhz; }
            set { _itsMinFrequencyMhz = value; }
        }

        int _itsNumberOfFrequencyPoints;
        public int ItsNumberOfFrequencyPoints
        {
            get { return _itsNumberOfFrequencyPoints; }
            set { _itsNumberOfFrequencyPoints = value; }
        }
        #endregion
    }
}
