/*
 * Carries one classifier signature to event subscribers; the manager view creates it when a
 * selection toggles and passes block edit requests on with it.
 */
namespace RalnoVan.View.DeviceClassification
{
    #region

    using RalnoVan.Controller.DeviceClassification;

    #endregion

    public sealed class ClassifierSignatureChangedEventArgs : System.EventArgs
    {
        #region Fields

        /// <summary>The my classifier signature.</summary>
        private ClassifierSignature myClassifierSignature;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="ClassifierSignatureChangedEventArgs" /> class.</summary>
        /// <param name="classifierSignature">The classifier signature.</param>
        public ClassifierSignatureChangedEventArgs(ClassifierSignature classifierSignature)
        {
            // The value is stored as given, null included, and the private setter keeps it fixed
            // once built, so every handler of one raise reads the same signature.
            this.MyClassifierSignature = classifierSignature;
        }

        #endregion

        #region Properties

        /// <summary>Gets MyClassifierSignature.</summary>
        public ClassifierSignature MyClassifierSignature
        {
            get
            {
                return this.myClassifierSignature;
            }

            private set
            {
                this.myClassifierSignature = value;
            }
        }

        #endregion
    }
}
