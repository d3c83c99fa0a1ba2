namespace RalnoVan.Inssider.Mac.Interfaces
{
  /// <summary>
  /// The interface that will be use to synchronize the network data group selection of tables with the model.
  /// </summary>
  public interface IGroupTableSelectionSynchronizer
  {
    /// <summary>
    /// Begins keeping the table selection in step with the model.
    /// </summary>
    void StartSynching();
  }
}
