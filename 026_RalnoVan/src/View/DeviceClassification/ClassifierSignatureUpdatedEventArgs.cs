namespace RalnoVan.View.DeviceClassification
{
    #region

    using RalnoVan.Controller.DeviceClassification;

    #endregion

    /// <summary>
    /// Reports a signature together with an enabled flag. The manager view raises it on delete with
    /// IsEnabled false. Both values are fixed at construction because the setters are private.
    /// </summary>
    public sealed class ClassifierSignatureUpdatedEventArgs : System.EventArgs
    {
        #region Fields

        /// <summary>The is enabled.</summary>
        private bool isEnabled;

        /// <summary>The my updated classifer.</summary>
        private ClassifierSignature myUpdatedClassifer;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="ClassifierSignatureUpdatedEventArgs" /> class.</summary>
        /// <param name="classifierSignature">The classifier signature.</param>
        /// <param name="isEnabled">The is enabled.</param>
        public ClassifierSignatureUpdatedEventArgs(ClassifierSignature classifierSignature, bool isEnabled)
        {
            this.MyUpdatedClassifer = classifierSignature;
            this.IsEnabled = isEnabled;
        }

        #endregion

        #region Properties

        /// <summary>Gets a value indicating whether IsEnabled.</summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            private set
            {
                this.isEnabled = value;
            }
        }

        /// <summary>Gets MyUpdatedClassifer.</summary>
        public ClassifierSignature MyUpdatedClassifer
        {
            get
            {
                return this.myUpdatedClassifer;
            }

            private set
            {
                this.myUpdatedClassifer = value;
            }
        }

        #endregion
    }
}
