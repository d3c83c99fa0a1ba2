namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Region names the infrastructure's services navigate in; a string here must match the region name declared in
    /// XAML exactly.
    /// </summary>
    public static class RegionNames
    {
        public const string DashboardContentRegion = "DashboardContentRegion";
    }
}
