namespace RalnoVan.Model
{
    /// <summary>
    /// The older name the classifier database (062 ClassifierDatabaseManager) reads a sample's sweep time by.
    /// </summary>
    public static class SweepDataOlderNames
    {
        extension(SweepData sweep)
        {
            /// <summary>When the sweep was taken.</summary>
            public System.DateTime ItsTimestamp => sweep.MyTimestamp;
        }
    }
}
