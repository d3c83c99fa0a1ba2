/*
 * A plain class with only an empty parameterless constructor.
 */
namespace RalnoVan.View.Gps
{
    public class GpsView
    {
        public GpsView()
        {

        }
    }
}
