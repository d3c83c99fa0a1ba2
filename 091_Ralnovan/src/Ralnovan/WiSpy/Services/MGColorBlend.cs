using System.Drawing;

namespace RalnoVan.WiSpy.Services
{
    /// <summary>
    /// Key colours of a colour scale: Colors[i] stands at the fraction Positions[i] (ascending, 0 to 1).
    /// </summary>
    public class MGColorBlend
    {
        public float[] Positions { get; set; }

        public Color[] Colors { get; set; }
    }
}
