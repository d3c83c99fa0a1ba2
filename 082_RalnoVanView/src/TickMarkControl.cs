namespace RalnoVan.View
{
   /// <summary>
   /// Used to control Rendering the X and Y axis Tick Marks
   /// </summary>
   public enum TickMarkControl
   {
      /// <summary>
      /// None turns tick marks off on that axis.
      /// </summary>
      None = 0,
      Centered = 1,
      Bordering = 2,
      Left = Bordering
   }
}
