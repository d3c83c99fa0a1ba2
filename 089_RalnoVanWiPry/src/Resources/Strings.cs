namespace RalnoVan.WiPry
{
    /// <summary>
    /// The WiPry config names and messages. Their texts are resources this code base does not
    /// hold; each lookup answers an opaque key of its own (its name).
    /// </summary>
    internal static class Strings
    {
        internal static string ClarityRangeConfigName => nameof(ClarityRangeConfigName);
        internal static string DeviceFinderRangeConfigName => nameof(DeviceFinderRangeConfigName);
        internal static string ConfigNameAll5000Mhz => nameof(ConfigNameAll5000Mhz);
        internal static string ConfigNameAll2000MHz => nameof(ConfigNameAll2000MHz);
        internal static string Sweep6ghzConfigName => nameof(Sweep6ghzConfigName);
        internal static string ErrorUnableToRetrieveDefaultConfig => nameof(ErrorUnableToRetrieveDefaultConfig);
        internal static string RangeName2312to2382 => nameof(RangeName2312to2382);
        internal static string RangeName2384to2484 => nameof(RangeName2384to2484);
        internal static string RangeName2000to7000 => nameof(RangeName2000to7000);
        internal static string RangeName2384to2484x2 => nameof(RangeName2384to2484x2);
        internal static string RangeName2402to2480 => nameof(RangeName2402to2480);
        internal static string RangeName2400to2483 => nameof(RangeName2400to2483);
        internal static string RangeName2438to2462 => nameof(RangeName2438to2462);
        internal static string RangeName5150to5350 => nameof(RangeName5150to5350);
        internal static string RangeName5470to5725 => nameof(RangeName5470to5725);
        internal static string RangeName5725to5825 => nameof(RangeName5725to5825);
        internal static string RangeName5150to5250 => nameof(RangeName5150to5250);
        internal static string RangeName5250to5350 => nameof(RangeName5250to5350);
        internal static string RangeName5470to5600 => nameof(RangeName5470to5600);
        internal static string RangeName5600to5725 => nameof(RangeName5600to5725);
        internal static string RangeName5825to5845 => nameof(RangeName5825to5845);
        internal static string RangeName5845to5865 => nameof(RangeName5845to5865);
        internal static string RangeName5865to5885 => nameof(RangeName5865to5885);
        internal static string RangeName5885to5905 => nameof(RangeName5885to5905);
        internal static string RangeName5730to5750 => nameof(RangeName5730to5750);
        internal static string RangeName5750to5770 => nameof(RangeName5750to5770);
        internal static string RangeName5770to5790 => nameof(RangeName5770to5790);
        internal static string RangeName5790to5810 => nameof(RangeName5790to5810);
        internal static string RangeName5955to5975 => nameof(RangeName5955to5975);
        internal static string RangeName5975to5995 => nameof(RangeName5975to5995);
        internal static string RangeName5955to6175 => nameof(RangeName5955to6175);
        internal static string RangeName5995to6015 => nameof(RangeName5995to6015);
        internal static string RangeName6015to6035 => nameof(RangeName6015to6035);
    }
}
