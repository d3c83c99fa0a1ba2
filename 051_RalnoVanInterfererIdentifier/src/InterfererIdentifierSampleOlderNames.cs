using RalnoVan.InterfererIdentifier.Model;

namespace RalnoVan.InterfererIdentifier
{
    /// <summary>
    /// Older names of the sample's members that InterfererIdentifier still uses, computed from the
    /// built 052 sample model.
    /// </summary>
    public static class InterfererIdentifierSampleOlderNames
    {
        extension(IInterfererIdentifierSample sample)
        {
            /// <summary>
            /// The middle of the sample's span, in MHz.
            /// </summary>
            public float ItsCenterFrequency => (sample.ItsSampleStartMhz + sample.ItsSampleStopMhz) / 2f;

            /// <summary>
            /// The identifier (scope) the sample belongs to.
            /// </summary>
            public IInterfererIdentifier ItsInterfererScope
            {
                get => sample.ItsInterfererIdentifier;
                set => sample.ItsInterfererIdentifier = value;
            }
        }
    }
}
