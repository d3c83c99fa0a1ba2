namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The older name the Clear Data menu (049 ClearDataMenu) uses for clearing a density grid.
    /// </summary>
    public static class TonicSweepDataProcessorNames
    {
        extension(TonicSweepDataProcessor processor)
        {
            public void ClearData()
            {
                processor.Reset();
            }
        }
    }
}
