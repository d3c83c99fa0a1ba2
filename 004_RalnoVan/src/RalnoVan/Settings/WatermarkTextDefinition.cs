/*
 * Pairs a mark string with a font size, both set once by the constructor and neither checked.
 */
namespace RalnoVan.Settings
{
    public class WatermarkTextDefinition
    {
        public WatermarkTextDefinition(string m, float f)
        {
            ItsMark = m;
            ItsFontSize = f;
        }

        public string ItsMark { get; private set; }
        public float ItsFontSize { get; private set; }
    }
}
