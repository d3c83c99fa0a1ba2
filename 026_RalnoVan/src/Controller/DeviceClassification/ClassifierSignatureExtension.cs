/*
 * Converts each ClassifierSignature into a Classifier and returns them in input order. The
 * amplitude line is copied as bytes, and the confidence is raised to at least 70. The category
 * enum is mapped to a category looked up by name in ClassifierDataStore. One start frequency is
 * registered for each center frequency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Model.Classification;
using RalnoVan.Model.Classification.Domain;

namespace RalnoVan.Controller.DeviceClassification
{
    public static class ClassifierSignatureExtension
    {
        public static IList<Classifier> ToDomainType(this List<ClassifierSignature> signatures)
        {
            var classifierList = new List<Classifier>();
            // The category list is copied once before the loop. Find returns null when no category
            // carries the requested name.
            var classifierCategories =  ClassifierDataStore.ItsClassifierCategories.ToList();

            foreach ( var signature in signatures )
            {
                var classifier = new Classifier();

                var domainBytes = new byte[signature.MySignatureAmplitudeLine.Length];
                for ( var i = 0; i < signature.MySignatureAmplitudeLine.Length; i++ )
                {
                    // Convert.ToByte throws OverflowException for values outside 0–255, so one bad
                    // amplitude aborts the whole conversion.
                    domainBytes[i] = Convert.ToByte(signature.MySignatureAmplitudeLine[i]);
                }

                classifier.ItsLine = domainBytes;
                classifier.ItsName = signature.MyName;
                classifier.ItsScaleMhz = signature.MyFreqRes;
                classifier.ItsEnabledFlag = signature.IsEnabled;
                // Thresholds are floored at 70: 55 becomes 70, while 85 stays 85.
                classifier.ItsConfidence = Math.Max(signature.MyConfidenceThreshold, 70);

                switch ( signature.MySignatureCategory )
                {
                    case ClassifierSignatureCategory.Audio:
                        classifier.ItsCategory = classifierCategories.Find(d => d.ItsName == "Audio");
                        break;
                    case ClassifierSignatureCategory.HID:
                        classifier.ItsCategory = classifierCategories.Find(d => d.ItsName == "HID");
                        break;
                    case ClassifierSignatureCategory.Video:
                        classifier.ItsCategory = classifierCategories.Find(d => d.ItsName == "Video");
                        break;
                    case ClassifierSignatureCategory.WiFi:
                        classifier.ItsCategory = classifierCategories.Find(d => d.ItsName == "OFDM");
                        break;
                    case ClassifierSignatureCategory.Other:
                        classifier.ItsCategory = classifierCategories.Find(d => d.ItsName == "Unknown DSSS");
                        break;
                    // Unlisted enum values fall back to the same category as Other.
                    default:
                        classifier.ItsCategory = classifierCategories.Find(d => d.ItsName == "Unknown DSSS");
                        break;
                }

                foreach ( var centerFrequency in signature.MyCenterFreqArray )
                {
                    // Shifts the center back to the line's first bin, for example 2440 − 0.5 × 40
                    // = 2420.
                    var startFrequency = centerFrequency - ( classifier.ItsScaleMhz * signature.MyCenterIndex );
                    classifier.AddLegacyFrequency(startFrequency);
                }

                classifierList.Add(classifier);
            }

            return classifierList;
        }
    }
}
