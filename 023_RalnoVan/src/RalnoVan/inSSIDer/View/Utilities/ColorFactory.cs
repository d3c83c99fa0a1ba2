using System.Threading;
using RalnoVan.inSSIDer.Common.Network;

namespace RalnoVan.inSSIDer.View.Utilities
{
    /// <summary>
    /// Hands every new access point the next colour of a fixed palette, so neighbours in the table
    /// and graph differ.
    /// </summary>
    public sealed class ColorFactory
    {
        private static readonly ColorFactory Instance = new ColorFactory();

        private static readonly byte[][] Palette =
        {
            new byte[] {230, 25, 75}, new byte[] {60, 180, 75}, new byte[] {255, 225, 25},
            new byte[] {0, 130, 200}, new byte[] {245, 130, 48}, new byte[] {145, 30, 180},
            new byte[] {70, 240, 240}, new byte[] {240, 50, 230}, new byte[] {210, 245, 60},
            new byte[] {250, 190, 190}, new byte[] {0, 128, 128}, new byte[] {170, 110, 40}
        };

        private int _next = -1;

        private ColorFactory()
        {
        }

        public static ColorFactory GetInstance()
        {
            return Instance;
        }

        public AccessPointColor CreateColor(IAccessPoint accessPoint)
        {
            byte[] rgb = Palette[(Interlocked.Increment(ref _next) & int.MaxValue) % Palette.Length];
            return new AccessPointColor(rgb[0], rgb[1], rgb[2]);
        }
    }
}
