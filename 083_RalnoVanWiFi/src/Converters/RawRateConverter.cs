/*
 * Converts raw rate entries into megabit-per-second values appended to a caller-supplied list.
 * Zero entries are skipped, and each remaining value keeps its low seven bits and is halved. The
 * list is then sorted ascending, with fixed values from ExpectedOfMandatoryRates and
 * ExpectedOfOptionalRates added in the isTypeN and empty cases.
 */
using System.Collections.Generic;

namespace RalnoVan.WiFi.Converters
{
    public static partial class RawRateConverter
    {
        public static void ConvertToMbs(ushort[] rates, List<double> rateList, bool isTypeN)
        {
            for (var i = 0; i < rates.Length; i++)
            {
                var currentRate = rates[i];
                if (currentRate <= 0)
                    continue;

                // Masking with 0x7F drops the top bit before halving: 0x96 (150) masks to 22,
                // giving 11.0.
                rateList.Add((rates[i] & 0x7F) * .5);
            }

            if (isTypeN)
                rateList.Add(ExpectedOfMandatoryRates);
            rateList.Sort(RateComparar);

            // The list is not cleared first, so entries already in it count here; the
            // optional-rate fallback is added only when nothing at all is present after sorting.
            if (rateList.Count != 0)
                return;

            rateList.Add(ExpectedOfOptionalRates);
        }

        public static void ConvertToMbs(byte[] rates, List<double> rateList, bool isTypeN)
        {
            for (var i = 0; i < rates.Length; i++)
            {
                byte currentRate = rates[i];
                if (currentRate <= 0)
                    continue;

                rateList.Add((rates[i] & 0x7F) * .5);
            }

            if (isTypeN)
                rateList.Add(ExpectedOfMandatoryRates);
            rateList.Sort(RateComparar);

            if (rateList.Count != 0)
                return;

            rateList.Add(ExpectedOfOptionalRates);
        }

        /// <summary>
        /// Plain ascending comparer; equal values return 0.
        /// </summary>
        private static int RateComparar(double t, double x)
        {
            if (t > x)
                return 1;

            if (t < x)
                return -1;
            
            return 0;
        }
    }
}
