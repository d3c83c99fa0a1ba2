/*
 * Represents one device matched by a Classifier at a sample index. Its amplitude, frequency, name
 * and score are shown through DisplayName attributes, while its bookkeeping properties are hidden
 * from browsing and binding. Each instance takes a sequential index, and its frequency is read
 * from the classifier on each access. Devices sort by descending score.
 */
using System;
using System.ComponentModel;
using RalnoVan.Model.Classification.Domain;

namespace RalnoVan.Controller.DeviceClassification
{
        public partial class ClassifiedDevice : IComparable<ClassifiedDevice>
        {

                /// <summary>
                /// Shared by all instances: each construction takes the current value and then
                /// increments it, so the first device gets index 0.
                /// </summary>
                static private int _itsIndexer;
                [Browsable(false), Bindable(false)]
                public Classifier ItsClassifier { get; private set; }
                [DisplayName("Amplitude")]
                public float MyAmplitude { get; set; }
                [DisplayName("Frequency")]
                public float MyFrequency
                {
                        get
                        {
                                // Looks up the first maximum frequency for the stored sample
                                // index; a null result is reported as 0.
                                float? freq = ItsClassifier.GetFirstMaxFreqInMhzForSample(_sampleIndex);
                                if (freq != null)
                                        return (float)freq;
                                else
                                        return 0;
                        }
                }
                [Browsable(false), Bindable(false)]
                public int MyIndex { get; private set; }
                [Bindable(false), Browsable(false)]
                public DateTime MyLastUpdateTime { get; set; }
                [Bindable(false), Browsable(false)]
                public float MyLeftEdgeFreqMhz { get; set; }
                [DisplayName("Name")]
                public string MyName { get; set; }
                [Bindable(false), Browsable(false)]
                public float MyRightEdgeFreqMhz { get; set; }
                [DisplayName("Score")]
                public float MyScore { get; set; }

                private readonly int _sampleIndex;

                public ClassifiedDevice()
                {
                        MyIndex = _itsIndexer++;
                        MyLastUpdateTime = DateTime.Now;
                }

                /// <summary>
                /// Chains to the parameterless constructor so the index and update time are
                /// assigned before the classifier data.
                /// </summary>
                public ClassifiedDevice(Classifier classifier, float score, int sampleIndex, float amplitude)
                        : this()
                {
                        ItsClassifier = classifier;
                        MyScore = score;
                        _sampleIndex = sampleIndex;
                        MyAmplitude = amplitude;
                }

                public int CompareTo(ClassifiedDevice other)
                {
                        // A higher score sorts first: 80 against 60 returns -1, 60 against 80
                        // returns 1, and equal scores return 0.
                        if (MyScore < other.MyScore)
                                return 1;
                        else if (MyScore == other.MyScore)
                                return 0;
                        return -1;
                }
        }
}
