/*
 * Computes a Wi-Fi data rate from the MCS index, spatial streams, channel width, guard interval
 * and PHY type, using lookup tables. Ax and Be use their own subcarrier table and a longer symbol
 * time.
 */
using System;
using System.Diagnostics;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Resources;

namespace RalnoVan.WiFi.Helpers
{
    public static class DataRateCalculator
    {
        public static double GetDataRate(int mcs, int spatialStreams, ChannelWidthSupport channelWidth, double guardInterval, PhyTypeEnum phyTypes)
        {
            # region SKIPCHECK

            double dataRate = 0;

            try
            {
                var modulationCoding = WlanDataRateConstants.ModulationCoding[mcs];

                var symbolTXTime = (phyTypes == PhyTypeEnum.Ax) || (phyTypes == PhyTypeEnum.Be) ? 12.8 : 3.2;
                var subcarriers = (phyTypes == PhyTypeEnum.Ax) || (phyTypes == PhyTypeEnum.Be)
                    ? WlanDataRateConstants.AxOrBeDataSubcarriers[(int)channelWidth]
                    : WlanDataRateConstants.NOrAcDataSubcarriers[(int)channelWidth];

                // Example: 234 subcarriers, coding 5, 2 streams and a 3.2 + 0.8 denominator give
                // 234*5*2/4 = 585.
                dataRate = (subcarriers * modulationCoding * spatialStreams) / (symbolTXTime + guardInterval);
            }
            catch (Exception ex)
            {
                // Any failure, such as an MCS or width index outside the tables, leaves the rate
                // at 0.
                Debug.WriteLine($"Failed to calculate data rate: {ex.Message}");
            }
            return dataRate;
            # endregion
        }
    }
}
