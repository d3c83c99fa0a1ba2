namespace RalnoVan.View
{
   /// <summary>
   ///   This read only enumeration stores the list of possible data traces for a graph.
   /// </summary>
   public enum TraceType
   {
      /// <summary>
      /// Each value picks which computed series a graph trace shows.
      /// </summary>
      Current = 0,
      Average = 1,
      Max = 2
   }
}
