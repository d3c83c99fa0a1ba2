/*
 * Marker is a plain data holder for one marker: a frequency, a display color and four amplitude
 * readings (average, current, max and duty cycle). Every property simply reads or writes its
 * backing field, with no checks. The ComponentModel attributes control how each property is
 * labelled or hidden wherever these attributes are honored.
 */
using System.ComponentModel;
using System.Web;
using System.Drawing;

namespace RalnoVan.View
{
    public sealed class Marker
    {
        #region Data Members
        private float myFrequency;
        private float myAverage;
        private float myCurrent;
        private float myDutyCycle;
        private float myMax;
        private Color myColor;
        #endregion

        /// <summary>
        /// Both arguments go through the property setters. Average, current, duty cycle and max
        /// stay at 0 until they are assigned.
        /// </summary>
        public Marker(float freq, Color color)
        {
            Frequency = freq;
            MyColor = color;
        }

        #region Properties
        /// <summary>
        /// DisplayName sets the label that PropertyGrid and attribute-aware bindings show, so users
        /// see "Average" instead of AverageAmp.
        /// </summary>
        [DisplayName("Average")]
        public float AverageAmp
        {
            get
            {
                return myAverage;
            }
            set
            {
                myAverage = value;
            }
        }

        [DisplayName("Current")]
        public float CurrentAmp
        {
            get
            {
                return myCurrent;
            }
            set
            {
                myCurrent = value;
            }
        }

        [DisplayName("DutyCycle")]
        public float DutyCycle
        {
            get
            {
                return myDutyCycle;
            }
            set
            {
                myDutyCycle = value;
            }
        }

        [DisplayName("Frequency")]
        public float Frequency
        {
            get
            {
                return myFrequency;
            }
            set
            {
                myFrequency = value;
            }
        }

        [DisplayName("Max")]
        public float MaxAmp
        {
            get
            {
                return myMax;
            }
            set
            {
                myMax = value;
            }
        }

        /// <summary>
        /// Browsable(false) keeps the color out of PropertyGrid, so only the numeric readings are
        /// listed.
        /// </summary>
        [Browsable(false)]
        public Color MyColor
        {
            get
            {
                return myColor;
            }
            set
            {
                myColor = value;
            }
        }
        #endregion
    }
}
