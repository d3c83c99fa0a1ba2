/*
 * Holds the inputs for WLAN data-rate arithmetic: data subcarrier counts, symbol durations and
 * guard intervals for the n/ac and ax/be families, plus per-MCS coding rates.
 */
namespace RalnoVan.WiFi.Resources;


public static class WlanDataRateConstants
{
    /// <summary>
    /// Each subcarrier table has six entries, and the ax/be table reuses the larger n/ac counts.
    /// </summary>
    public static readonly uint[] NOrAcDataSubcarriers = { 52, 108, 234, 468, 980, 1960 };
    public static readonly uint[] AxOrBeDataSubcarriers = { 234, 468, 980, 1960, 3920, 7840 };

    public const double N_OR_AC_SYMBOL_DURATION = 3.2;
    public const double AX_OR_BE_SYMBOL_DURATION = 12.8;

    public const double N_OR_AC_SHORT_GUARD_INTERVAL = 0.4;
    public const double N_OR_AC_LONG_GUARD_INTERVAL = 0.8;

    public const double AX_OR_BE_SHORT_GUARD_INTERVAL = 0.8;
    public const double AX_OR_BE_MEDIUM_GUARD_INTERVAL = 1.6;
    public const double AX_OR_BE_LONG_GUARD_INTERVAL = 3.2;

    /// <summary>
    /// Indexed by MCS 0 to 11, each entry is the coding rate that pairs with the modulation listed
    /// below; for example, index 5 is 2/3.
    /// </summary>
    public static readonly double[] ModulationCoding =
        {
        //BPSK(0),QPSK(1),QPSK(2),16QAM(3),16QAM(4),64-QAM(5),64-QAM(6),64-QAM(7),256-QAM(8),256-QAM(9),1024-QAM(10),1024-QAM(11)
        0.5, 0.5, 0.75,
        0.5, 0.75, 0.666666666666667,
        0.75, 0.833333333333333, 0.75,
        0.833333333333333, 0.75, 0.833333333333333
        };
}
