using System;

namespace RalnoVan.Event
{
    /// <summary>
    /// An interferer identifier's shape and state, as a block hands it to the density view.
    /// </summary>
    public class InterfererIdentifierChangedEventArgs : EventArgs
    {
        public int ItsInterfererIdentifierKey { get; set; }

        public string ItsNewInterfererIdentifierName { get; set; }

        /// <summary>
        /// The identifier's name (the new one when it was renamed).
        /// </summary>
        public string ItsInterfererIdentifierName
        {
            get => ItsNewInterfererIdentifierName;
            set => ItsNewInterfererIdentifierName = value;
        }

        public float ItsFreqRes { get; set; }

        public int[] ItsInterfererIdentifierRssiLine { get; set; }

        public int ItsInterfererIdentifierHeight { get; set; }

        public bool ItsInBoundsFlag { get; set; }

        public bool ItsSelectedFlag { get; set; }

        /// <summary>
        /// The category index the identifier was edited to.
        /// </summary>
        public int ItsCategoryId { get; set; }

        /// <summary>
        /// Whether the modifier key was held when the block was clicked.
        /// </summary>
        public bool ItsControlKeyFlag { get; set; }
    }
}
