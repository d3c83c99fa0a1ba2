/*
 * String constants naming content regions; each value equals its constant's name except DevNull.
 */
namespace RalnoVan.Inssider.Mac
{
  public static class ContentRegionNames
  {
    public const string Shell = "Shell";
    public const string MainContentRegion = "MainContentRegion";
    public const string TwoGhzContentRegion = "TwoGhzContentRegion";
    public const string FiveGhzContentRegion = "FiveGhzContentRegion";
    public const string DetailsFooterRegion = "DetailsFooterRegion";
    public const string DevNull = "/dev/null";
  }
}
