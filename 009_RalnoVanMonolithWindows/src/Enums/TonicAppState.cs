namespace RalnoVan.Monolith.Windows.Enums
{
   public enum TonicAppState
   {
      InitializingScanners,
      NoAdapters,
      StartingScanning,
      HasData
   }
}
