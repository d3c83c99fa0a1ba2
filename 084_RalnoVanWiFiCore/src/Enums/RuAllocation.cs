/*
 * Seven resource-unit sizes, numbered 0 to 6, in the same order as RuDataSubcarriers' seven
 * entries.
 */
namespace RalnoVan.WiFi.Core.Enums
{
    public enum RuAllocation
    {
        TwentySixTone,
        FiftyTwoTone,
        OneZeroSixTone,
        TwoFortyTwoTone,
        FourEightyFourTone,
        NineNinetySixTone,
        TwoTimesNineNinetySixTone,

    }
}
