/*
 * Carries the data for the signature block's events as one settable property bag. Each raiser
 * fills only the fields its event needs, so the rest keep their defaults (false, 0 or null) and
 * handlers must read just the fields their event sets.
 */
using System;

namespace RalnoVan.View.Classifier
{
    // For use in events that deal with signature blocks.
    public class ClassifierSignatureChangedEventArgs : EventArgs
    {
        #region Properties

        public bool ItsControlKeyFlag { get; set; }

        public int ItsClassifierKey { get; set; }

        public string ItsClassifierNames { get; set; }

        public int ItsConfidenceThreshold { get; set; }

        public int ItsDatabaseId { get; set; }

        public bool ItsEnableFlag { get; set; }

        public float ItsFreqRes { get; set; }

        public bool ItsInBoundsFlag { get; set; }

        public string ItsNewClassifierName { get; set; }

        public bool ItsSelectedFlag { get; set; }

        public int ItsSignatureHeight { get; set; }

        public int[] ItsSignatureRssiLine { get; set; }

        #endregion Properties
    }
}
