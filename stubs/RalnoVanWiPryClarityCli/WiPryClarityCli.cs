// Stand-in for the WiPry Clarity CLI assembly (a native device wrapper, not in this code base): the
// wrappers in 090 hold a WiPryClarityCli and name its radio band enum; nothing more is called, and it
// talks to no device.
namespace RalnoVanWiPryClarityCli
{
    public class WiPryClarityCli
    {
    }

    public static class Enums
    {
        public enum WiPryRadioBandCli
        {
        }
    }
}
