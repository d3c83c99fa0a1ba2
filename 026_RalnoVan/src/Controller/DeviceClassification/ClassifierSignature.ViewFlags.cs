namespace RalnoVan.Controller.DeviceClassification
{
        /// <summary>
        /// The two view flags the signature block (View\DeviceClassification) sets on its signature; the
        /// newer RalnoVan.DeviceClassification.ClassifierSignature holds the same two.
        /// </summary>
        public partial class ClassifierSignature
        {
                /// <summary>
                /// Is the signature selected by the user?
                /// </summary>
                public bool IsSelected { get; set; }

                /// <summary>
                /// Is the signature within the frequency bounds?
                /// </summary>
                public bool IsInBounds { get; set; }
        }
}
