/*
 * Exports the recording feature enabler through MEF. It holds readonly registry, analytics,
 * anonymous user ID and random generator references, a user-changed flag, and the enabled flag.
 */
using System.ComponentModel.Composition;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Infrastructure.Interfaces;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy;

namespace RalnoVan.Inssider.Office.ABTesting.Recording
{
    /// <summary>
    /// Exported under the interface type, so importers receive it as IRecordingFeatureEnabler.
    /// </summary>
    [Export(typeof(IRecordingFeatureEnabler))]
    public class RecordingFeatureEnabler : IRecordingFeatureEnabler
    {
        private readonly IRegistryIO itsRegistryIO;
        private readonly ILeanalyticsLogger itsLeanalyticsLogger;
        private readonly string itsAnonymousUserID;
        private readonly IMGRandomNumberGenerator itsRandomNumberGenerator;
        private bool mUserChanged = false;

        /// <summary>
        /// The private setter lets only this class change the flag.
        /// </summary>
        public bool ItsFeatureEnabledFlag { get; private set; }
    }
}
