namespace RalnoVan.WiSpy.Interfaces
{
    /// <summary>
    /// Something that supplies sweep data and is identified by a path.
    /// </summary>
    public interface ISweepDataSource
    {
        /// <summary>
        /// The path of the sweep data source.
        /// </summary>
        string ItsPath { get; }
    }
}
