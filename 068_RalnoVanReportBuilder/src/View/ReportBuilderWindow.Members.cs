namespace RalnoVan.ReportBuilder.View
{
   /// <summary>
   /// The name the main form asks by whether the report lets the program close.
   /// </summary>
   public partial class ReportBuilderWindow
   {
      /// <summary>
      /// True when the report has no unsaved changes or the user saved or discarded them.
      /// </summary>
      public bool CanClose()
      {
         return CanCloseReport();
      }
   }
}
