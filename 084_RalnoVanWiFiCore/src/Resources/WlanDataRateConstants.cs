using System.Collections.Generic;

namespace RalnoVan.WiFi.Core.Resources
{
    public static class WlanDataRateConstants
    {
        /// <summary>
        /// 802.11b rates in Mbps, ascending.
        /// </summary>
        public static readonly List<double> DataRates802_11B_MBPS = new List<double>()
        {
            1.0,
            2.0,
            5.5,
            11.0
        };

        /// <summary>
        /// 802.11a and 802.11g rates in Mbps, ascending.
        /// </summary>
        public static readonly List<double> DataRateS802_11A_11G_MBPS = new List<double>()
        {
            6.0,
            9.0,
            12.0,
            18.0,
            24.0,
            36.0,
            48.0,
            54.0
        };

        /// <summary>
        /// Data subcarrier counts per width step, ascending; the two arrays share their middle
        /// values.
        /// </summary>
        public static readonly uint[] NOrAcDataSubcarriers = { 52, 108, 234, 468, 980 };
        public static readonly uint[] AxOrBeDataSubcarriers = { 234, 468, 980, 1960, 3920 };
        /// <summary>
        /// Seven entries, one per RuAllocation member in the same order; the last is 2 × 980 =
        /// 1960.
        /// </summary>
        public static readonly uint[] RuDataSubcarriers = { 24, 48, 102, 234, 468, 980, 2* 980 };

        // used for 'N'

        // used for ac output here: https://mcsindex.com
        //               guard ...................Short.........................................Long..................
        //               modulation...........BPSK====BPSK........QPSK======QPSK.....QAM16=====QAM16.......QAM64===========QAM64......QAM256============QAM256.....QAM1024========QAM1024
        //             code rate (in %)......50======50%========50%========75%=====50====50%=======75%===========(66.7%)=======75%========(66.7%)======75%==============87.5%==
        public static readonly double[] ModulationCoding = 
        new double[]   // values * 10 to avoid floating point weirdness at compare time
        {
            65,        // 6.5
            130,       // 13
            195,       // 19.5
            260,       // 26
            390,       // 39
            520,       // 52
            585,       // 58.5
            650,       // 65
            780,       // 78
            867.7,     // 86.6
            975,       // 97.5
            1105,      // 110.5
            1170,      // 121.5
            1300,      // 130
            1560,      // 156
            1734,      // 173.3
            1951,      // 195.3
            2168,      // 216.7
            2340,      // 234
            2600,      // 260
            2892,      // 288.8
            3252,      // 325.2
            3612,      // 361.2
            4065,      // 406.6
            3252,      // 325.2
            3612,      // 361.2
            4065,      // 406.6
            4514,      // 451.1
            1500,      // 150

        };

        /// <summary>
        /// ModulationCoding stores rates × 10, so 65 is 6.5 Mbps. That is 52 subcarriers × 1 BPSK
        /// bit × 1/2 code rate / 4.0 µs.
        /// </summary>
        public const double N_OR_AC_SYMBOL_DURATION = 3.2;               // µSec I assume 
        public const double AX_OR_BE_SYMBOL_DURATION = 12.8;             // µSec

        // note no Time slots
        public const double N_OR_AC_SHORT_GUARD_INTERVAL = 0.4;                 // µSec
        /// <summary>
        /// The long guard interval gives a 3.2 + 0.8 = 4.0 µs symbol; the short one gives 3.6 µs.
        /// </summary>
        public const double N_OR_AC_LONG_GUARD_INTERVAL = 0.8;                  // µSec to be added to Symbol Duration

        /// <summary>
        /// Symbols last 12.8 + 0.8 = 13.6 µs here, 14.4 µs with the medium interval, 16.0 µs with
        /// the long one.
        /// </summary>
        public const double AX_OR_BE_SHORT_GUARD_INTERVAL = 12.8 / 16.0;        // µSec to be added to Symbol Duration  
        public const double AX_OR_BE_MEDIUM_GUARD_INTERVAL = 12.8 / 8.0;        // µSec to be added to Symbol Duration
        public const double AX_OR_BE_LONG_GUARD_INTERVAL = 3.2;                 // µSec to be added to Symbol Duration
    }
}
