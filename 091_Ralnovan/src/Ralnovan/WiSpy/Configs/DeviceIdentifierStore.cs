/*
 * Static factories that each build a new DeviceIdentifier from values returned by t.jp, cast to
 * ushort. Every call creates a fresh instance, so callers never share one object. All but TwoFourX
 * pass t.jp(74) as the first argument.
 */
using RalnoVan.WiSpy.Enums;

namespace RalnoVan.WiSpy.Configs
{
    public static class DeviceIdentifierStore
    {
        public static DeviceIdentifier DBx()
        {
            // In the default unchecked context, a t.jp result above 65535 would wrap silently when
            // cast to ushort.
            return new DeviceIdentifier((ushort)t.jp(74), (ushort)t.jp(80));
        }

        public static DeviceIdentifier DBx2()
        {
            return new DeviceIdentifier((ushort)t.jp(74), (ushort)t.jp(83));
        }

        public static DeviceIdentifier DBx3()
        {
            return new DeviceIdentifier((ushort)t.jp(74), (ushort)t.jp(84));
        }

        public static DeviceIdentifier TwoFourX()
        {
            // This is the only factory whose first argument is not t.jp(74).
            return new DeviceIdentifier((ushort)t.jp(73), (ushort)t.jp(75));
        }

        public static DeviceIdentifier TwoFourX2()
        {
            return new DeviceIdentifier((ushort)t.jp(74), (ushort)t.jp(78));
        }

        public static DeviceIdentifier Mini()
        {
            return new DeviceIdentifier((ushort)t.jp(74), (ushort)t.jp(79));
        }

        public static DeviceIdentifier NineHundredX()
        {
            // Only the two NineHundredX factories pass a third value, and they differ only in that
            // value.
            return new DeviceIdentifier((ushort)t.jp(74), (ushort)t.jp(77), (ushort)t.jp(50));
        }

        public static DeviceIdentifier NineHundredX2()
        {
            return new DeviceIdentifier((ushort)t.jp(74), (ushort)t.jp(77), (ushort)t.jp(85));
        }

        public static DeviceIdentifier NineFiftyX()
        {
            return new DeviceIdentifier((ushort)t.jp(74), (ushort)t.jp(76));
        }
    }
}
