/*
 * Holds one radio channel's fixed frequency span together with changeable readings for display.
 * The constructor derives the span from a center and a width and stamps a process-wide creation
 * index. The Current setter feeds a rolling window of at most MaxDataPoints readings, which
 * Current, HackedSpark and Spark read back in different shapes. Values such as Average, Max and
 * NoiseFloor are plain stored fields, and the System.ComponentModel attributes decide which
 * properties a property grid or bound view shows and under what caption.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;

namespace RalnoVan.View
{
    public sealed class Channel
    {
        /// <summary>
        /// Capacity of the rolling window; once the list holds this many values, the Current setter
        /// drops the oldest before adding.
        /// </summary>
        public const int MaxDataPoints = 20;

        private readonly float CENTER_FREQ_MHZ;
        private readonly uint CHANNEL_NUMBER;
        /// <summary>
        /// Shared by every Channel and never reset, so each new instance takes the next number.
        /// Channels that are built and then discarded, such as ones ChannelFactory filters out,
        /// still use up a value.
        /// </summary>
        private static int cnt = 0;
        /// <summary>
        /// Readings in arrival order, with the oldest at position 0 and the newest last.
        /// </summary>
        private readonly List<float> DATA_POINTS;
        private readonly int INDEX;
        private readonly float MAX_FREQ_MHZ;
        private readonly float MIN_FREQ_MHZ;
        private float average;
        private Color col;
        private float dutyCycle;
        /// <summary>
        /// Holds the construction time until a caller sets Timestamp.
        /// </summary>
        private DateTime ts = System.DateTime.Now;
        private float grade;
        private bool internalGraph;
        private bool isDisplayingVerticalLine;
        private float max;
        private float noiseFloor;
        private int numAPs;

        public Channel(uint channelNumber, float centerFreqMhz, float channelWidth)
        {
            this.Average = 0.0f;
            this.CHANNEL_NUMBER = channelNumber;
            this.CENTER_FREQ_MHZ = centerFreqMhz;
            // The span is symmetric around the center: 2412 with width 22 gives 2401 to 2423.
            this.MIN_FREQ_MHZ = this.CENTER_FREQ_MHZ - (channelWidth/2.0f);
            this.MAX_FREQ_MHZ = this.CENTER_FREQ_MHZ + (channelWidth/2.0f);
            this.DATA_POINTS = new List<float>();
            // Post-increment, so the first Channel created gets 0 and the next gets 1. Index is
            // therefore a creation order, not a position in any collection.
            this.INDEX = cnt++;
        }

        [DisplayName("Average")]
        public float Average
        {
            get
            {
                return this.average;
            }
            set
            {
                this.average = value;
            }
        }

        [Browsable(false)]
        public float CenterFreqMhz
        {
            get
            {
                return this.CENTER_FREQ_MHZ;
            }
        }

        /// <summary>
        /// Shown under the caption Name rather than ChannelNumber.
        /// </summary>
        [DisplayName("Name")]
        public uint ChannelNumber
        {
            get
            {
                return this.CHANNEL_NUMBER;
            }
        }

        [Browsable(false)]
        public float ChannelWidthMhz
        {
            get
            {
                // Computed as max minus min, so it carries any float rounding from those two
                // stored bounds.
                return this.MAX_FREQ_MHZ - this.MIN_FREQ_MHZ;
            }
        }

        [DisplayName("Color"), Browsable(false)]
        public Color Color
        {
            get
            {
                return this.col;
            }
            set
            {
                this.col = value;
            }
        }

        [Browsable(false)]
        public float Current
        {
            get
            {
                // Requires at least one reading: on an empty list the index is -1 and List throws
                // ArgumentOutOfRangeException.
                return this.DATA_POINTS[this.DATA_POINTS.Count - 1];
            }
            set
            {
                // Only this setter adds to DATA_POINTS, so testing for equality keeps the list at
                // 20 or fewer: the 21st value evicts the first and shifts the rest down by one.
                if (this.DATA_POINTS.Count == MaxDataPoints)
                {
                    this.DATA_POINTS.RemoveAt(0);
                }
                this.DATA_POINTS.Add(value);
            }
        }

        public float DutyCycle
        {
            get
            {
                return this.dutyCycle;
            }
            set
            {
                this.dutyCycle = value;
            }
        }

        public float Grade
        {
            get
            {
                return this.grade;
            }
            set
            {
                this.grade = value;
            }
        }

        [Browsable(false), DisplayName("Graph")]
        public bool Graph
        {
            get
            {
                return this.internalGraph;
            }
            set
            {
                this.internalGraph = value;
            }
        }

        [Browsable(false), DisplayName("HackedSpark")]
        public float HackedSpark
        {
            get
            {
                // Falls back to -100 when no reading has arrived yet, where Current would throw.
                if (this.DATA_POINTS.Count > 0)
                {
                    return this.DATA_POINTS[this.DATA_POINTS.Count - 1];
                }
                return -100.0f;
            }
        }

        [Browsable(false), Bindable(false)]
        public int Index
        {
            get
            {
                return this.INDEX;
            }
        }

        internal bool IsDisplayingVerticalLine
        {
            get
            {
                return this.isDisplayingVerticalLine;
            }
            set
            {
                this.isDisplayingVerticalLine = value;
            }
        }

        [DisplayName("Max")]
        public float Max
        {
            get
            {
                return this.max;
            }
            set
            {
                this.max = value;
            }
        }

        [Browsable(false)]
        public float MaxFreqMhz
        {
            get
            {
                return this.MAX_FREQ_MHZ;
            }
        }

        [Browsable(false)]
        public float MinFreqMhz
        {
            get
            {
                return this.MIN_FREQ_MHZ;
            }
        }

        [DisplayName("NoiseFloor")]
        public float NoiseFloor
        {
            get
            {
                return this.noiseFloor;
            }
            set
            {
                this.noiseFloor = value;
            }
        }

        public int NumAPs
        {
            get
            {
                return this.numAPs;
            }
            set
            {
                this.numAPs = value;
            }
        }

        public int[] Spark
        {
            get
            {
                // Builds a fresh copy on each call, oldest reading first; an empty window yields
                // an empty array.
                int[] numArray = new int[this.DATA_POINTS.Count];
                for (int i = 0; i < numArray.Length; i++)
                {
                    // The cast truncates toward zero, so -45.7 becomes -45.
                    numArray[i] = (int) this.DATA_POINTS[i];
                }
                return numArray;
            }
        }

        [Browsable(false), DisplayName("Time")]
        public DateTime Timestamp
        {
            get
            {
                return this.ts;
            }
            set
            {
                this.ts = value;
            }
        }
    }
}
