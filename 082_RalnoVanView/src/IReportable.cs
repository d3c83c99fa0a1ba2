namespace RalnoVan.View
{
   using System.Drawing;

   /// <summary>
   /// This is an interface for adding reports to the system.  It is mainly used by panels and
   /// gives a report the data it needs to create itself.
   /// </summary>
   public interface IReportable
   {
      /// <summary>
      /// The report system reads this to build a report for the panel.
      /// </summary>
      ReportData ItsReportData { get; }

      /// <summary>
      /// This function is called by the report system to get the current snapshot image for this panel before generating the report.
      /// </summary>
      /// <param name="scheme">The color scheme to render the snapshot with.</param>
      /// <param name="width">The width of the snapshot.</param>
      /// <param name="height">The height of the snapshot.</param>
      /// <returns>This function returns the current image for this report.</returns>
      Image GetCurrentViewSnapshotForReport(ColorScheme scheme, int width, int height);
      /// <summary>
      /// This takes the user's own text and uses it to update the description of the panel's
      /// report.
      /// </summary>
      void UpdateReportDescription(string userDescription);
   }
}
