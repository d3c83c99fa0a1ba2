/*
 * Keeps one process-wide, region-filtered catalogue of Wi-Fi channels in static fields and answers
 * lookups against it. A region name is turned into a two-letter code through a fixed table, and a
 * new code rebuilds a list of allowed channel numbers: a fixed base set, trimmed by one of several
 * removal recipes chosen by code. The 2.4 and 5 GHz master lists from WiFiChannelSetBuilder are
 * then filtered against those numbers, the 6 GHz list is filtered by the builder's country sets,
 * and each band's frequency bounds are recomputed. Most public lookups read these fields, so a
 * region must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Services
{
    /// <summary>
    /// Provides lists of the channels allowed in the current region, by band.
    /// </summary>
    public class WiFiChannelSingleton
    {
        #region Fields

        /// <summary>
        /// Returned as-is by GetDefaultRegion; its table entry maps to the same code as
        /// DEFAULT_COUNTRY_CODE.
        /// </summary>
        private const string DEFAULT_REGION = "United States";
        /// <summary>
        /// Used in place of a lookup when UpdateChannelCollectionByRegion receives a null or empty
        /// region name.
        /// </summary>
        private const string DEFAULT_COUNTRY_CODE = "US";

        /// <summary>
        /// Maps display names to two-letter codes; the keys are what GetRegionList hands out and
        /// what GetCountryCode expects back. The default string comparer is ordinal and
        /// case-sensitive, so a name must match a key exactly.
        /// </summary>
        private static readonly Dictionary<string, string> _countryCodeDict = new Dictionary<string, string> {
            {"United Arab Emirates", "AE"},
            {"Andorra", "AD"},
            {"Albania", "AL"},
            {"Argentina", "AR"},
            {"Austria", "AT"},
            {"Australia", "AU"},

            {"Bosnia", "BA"},
            {"Barbados", "BB"},
            {"Bangladesh", "BD"},
            {"Belgium", "BE"},
            {"Bulgaria", "BG"},
            {"Bahrain", "BH"},
            {"Burundi", "BI"},
            {"Bahamas", "BM"},
            {"Brunei", "BN"},
            {"Bolivia", "BO"},
            {"Brazil", "BR"},
            {"Botswana", "BW"},
            {"Belarus", "BY"},

            {"Canada", "CA"},
            {"Switzerland", "CH"},
            {"Chile", "CL"},
            {"Cameroon", "CM"},
            {"China", "CN"},
            {"Colombia", "CO"},
            {"Costa Rica", "CR"},
            {"Cuba", "CU"},
            {"Cyprus", "CY"},
            {"Czech Republic", "CZ"},

            {"Germany", "DE"},
            {"Denmark", "DK"},
            {"Dominican Republic", "DO"},
            {"Algeria", "DZ"},

            {"Ecuador", "EC"},
            {"Estonia", "EE"},
            {"Egypt", "EG"},
            {"El Salvador", "SV"},
            {"Spain", "ES"},

            {"Finland", "FI"},
            {"Fiji", "FJ"},
            {"France", "FR"},
            {"Faroe Islands", "FO"},

            {"Gabon", "GA"},
            {"United Kingdom", "GB"},
            {"Ghana", "GH"},
            {"Gibraltar", "GI"},
            {"Greece", "GR"},
            {"Guatemala", "GT"},

            {"Hong Kong", "HK"},
            {"Honduras", "HN"},
            {"Croatia", "HR"},
            {"Hungary", "HU"},

            {"Indonesia", "ID"},
            {"Ireland", "IE"},
            {"Israel", "IL"},
            {"India", "IN"},
            {"Israel (outdoor)", "IO"},
            {"Iraq", "IQ"},
            {"Iceland", "IS"},
            {"Isle of Man", "IM"},
            {"Italy", "IT"},

            {"Japan", "JP"},
            {"Jamaica", "JM"},
            {"Jordan", "JO"},

            {"Kenya", "KE"},
            {"Kuwait", "KW"},
            {"Kazakhstan", "KZ"},

            {"Lebanon", "LB"},
            {"Liechtenstein", "LI"},
            {"Sri Lanka", "LK"},
            {"Lithuania", "LT"},
            {"Luxembourg", "LU"},
            {"Latvia", "LV"},
            {"Libya", "LY"},

            {"Morocco", "MA"},
            {"Monaco", "MC"},
            {"Montenegro", "ME"},
            {"Macedonia", "MK"},
            {"Mongolia", "MN"},
            {"Macau", "MO"},
            {"Malta", "MT"},
            {"Mauritius", "MU"},
            {"Mexico", "MX"},
            {"Malaysia", "MY"},

            {"Namibia", "NA"},
            {"Nigeria", "NG"},
            {"Netherlands", "NL"},
            {"Norway", "NO"},
            {"New Zealand", "NZ"},

            {"Oman", "OM"},

            {"Panama", "PA"},
            {"Peru", "PE"},
            {"Philipines", "PH"},
            {"Pakistan", "PK"},
            {"Poland", "PL"},
            {"Puerto Rico", "PR"},
            {"Portugal", "PT"},
            {"Paraguay", "PY"},

            {"Qatar", "QA"},

            {"Romania", "RO"},
            {"Serbia", "RS"},
            {"Russian Federation", "RU"},

            {"Saudi Arabia", "SA"},
            {"Sweden", "SE"},
            {"Singapore", "SG"},
            {"Slovenia", "SI"},
            {"Slovak Republic", "SK"},

            {"Thailand", "TH"},
            {"TOGO", "TG"},
            {"Trinidad", "TI"},
            {"Tunisia", "TN"},
            {"Turkey", "TR"},
            {"Taiwan", "TW"},
            {"United Republic of Tanzania", "TZ"},

            {"Ukraine", "UA"},
            {"Uganda", "UG"},
            {"United States", "US"},
            {"Uruguay", "UY"},
            {"Uzbekistan", "UZ"},

            {"Venezuela", "VE"},
            {"Vietnam", "VN"},

            {"South Africa", "ZA"},
            {"South Korea", "KR"},
            {"Zambia", "ZM"}
        };

        /// <summary>
        /// Band frequency bounds are only written when the filtered list for that band is
        /// non-empty. Otherwise they keep the values from the previous region, or 0 before the
        /// first region is set.
        /// </summary>
        private static float _max24GHzFreqMhz;
        private static float _min24GHzFreqMhz;
        private static float _max5GHzFreqMhz;
        private static float _min5GHzFreqMhz;
        private static float _max6GHzFreqMhz;
        private static float _min6GHzFreqMhz;

        /// <summary>
        /// Region-filtered band lists, each replaced by a new list on every rebuild rather than
        /// cleared in place.
        /// </summary>
        private static List<Channel> _channels24GHz;
        private static List<Channel> _channels5GHz;
        private static List<Channel> _channels6GHz;

        /// <summary>
        /// Code the current lists were built for; compared in SetCountryCode to skip redundant
        /// rebuilds.
        /// </summary>
        private static string _countryCode;
        /// <summary>
        /// Allowed 2.4 and 5 GHz channel numbers for the current code; null until the first region
        /// is set, which SetCountryCode uses as its "never initialised" signal.
        /// </summary>
        private static List<uint> _allowedChannelNumbers;

        /// <summary>
        /// Lazily built, deferred Where queries over _channels5GHz. They capture the list object
        /// that exists when first requested, so Populate5GHzChannels nulls them whenever it creates
        /// a new list.
        /// </summary>
        private static IEnumerable<Channel> _unii1Channels;
        private static IEnumerable<Channel> _unii2Channels;
        private static IEnumerable<Channel> _unii3Channels;
        private static IEnumerable<Channel> _unii4Channels;

        /// <summary>
        /// 6 GHz numbers for the current code, filled from the builder's country sets rather than
        /// from _allowedChannelNumbers.
        /// </summary>
        private static List<uint> _allowed6GHzChannelNumbers;

        #endregion

        #region Region Selection

        /// <summary>
        /// An unknown non-empty name makes GetCountryCode throw KeyNotFoundException before any
        /// state changes.
        /// </summary>
        public static void UpdateChannelCollectionByRegion(string region)
        {
            if (string.IsNullOrEmpty(region))
            {
                InitializeWithTwoLetterISORegionName(DEFAULT_COUNTRY_CODE);
                return;
            }

            InitializeWithTwoLetterISORegionName(GetCountryCode(region));
        }

        public static void InitializeWithTwoLetterISORegionName(string locale)
        {
            // Rebuilding the band lists only when SetCountryCode reports a change keeps a repeated
            // call with the same code from doing any work.
            if (SetCountryCode(locale))
            {
                OnRegionChanged();
            }
        }

        /// <summary>
        /// The 2.4 and 5 GHz steps read _allowedChannelNumbers, so ApplyRegionRestrictions must
        /// have run first; the 6 GHz step depends only on _countryCode.
        /// </summary>
        private static void UpdateChannelLists()
        {
            Populate24GHzChannels();
            Populate5GHzChannels();
            Update6GHzChannels();
        }

        private static void OnRegionChanged()
        {
            UpdateChannelLists();
        }

        private static void Update6GHzChannels()
        {
            Populate6GHzChannelNumbers();
            Populate6GHzChannels();
        }

        /// <summary>
        /// Returns false only when a code was already applied and equals the new one. The first
        /// call always proceeds, even with a null code, because _allowedChannelNumbers is still
        /// null.
        /// </summary>
        private static bool SetCountryCode(string countryCode)
        {
            if (_allowedChannelNumbers != null && countryCode == _countryCode)
            {
                return false;
            }

            // The code is stored before the restrictions are applied, because
            // ApplyRegionRestrictions reads the field, not a parameter.
            _countryCode = countryCode;
            ApplyRegionRestrictions();
            return true;
        }

        #endregion

        #region Channel Lists

        private static void Populate6GHzChannelNumbers()
        {
            // Starting from an empty list means a code in neither builder set ends with no 6 GHz
            // channels at all.
            _allowed6GHzChannelNumbers = new List<uint>();

            // The full set is checked first, so a code listed in both sets gets every 6 GHz
            // channel, not just UNII-5.
            if (WiFiChannelSetBuilder.All6GHzSupportedCountries.Contains(_countryCode))
            {
                _allowed6GHzChannelNumbers = WiFiChannelSetBuilder.All6GHzChannels.Select(c => c.ChannelNumber).ToList();
                return;
            }

            if (WiFiChannelSetBuilder.Only6GHzUNII5SupportedCountries.Contains(_countryCode))
            {
                _allowed6GHzChannelNumbers = WiFiChannelSetBuilder.UNII5Channels.Select(c => c.ChannelNumber).ToList();
            }
        }

        private static void Populate6GHzChannels()
        {
            _channels6GHz = new List<Channel>();

            // Iterating the builder's master list keeps its order in the result, whatever order
            // the allowed numbers are in.
            foreach (var channel in WiFiChannelSetBuilder.All6GHzChannels)
            {
                if (_allowed6GHzChannelNumbers.IndexOf(channel.ChannelNumber) >= 0)
                {
                    _channels6GHz.Add(channel);
                }
            }

            // With no allowed 6 GHz channels, Max and Min would throw on the empty list, so the
            // bounds are left untouched.
            if (_channels6GHz.Count > 0)
            {
                _max6GHzFreqMhz = _channels6GHz.Max(c => c.MaxFreqMhz);
                _min6GHzFreqMhz = _channels6GHz.Min(c => c.MinFreqMhz);
            }
        }

        private static void Populate5GHzChannels()
        {
            // The cached UNII queries are reset here because they would otherwise keep enumerating
            // the previous region's list.
            _channels5GHz = new List<Channel>();
            _unii1Channels = null;
            _unii2Channels = null;
            _unii3Channels = null;
            _unii4Channels = null;

            foreach (var channel in WiFiChannelSetBuilder.All5GHzChannels)
            {
                AddChannelIfAllowed(_channels5GHz, channel);
            }

            // Same empty-list guard as for 6 GHz; for example a region whose restrictions removed
            // every 5 GHz number keeps the old 5 GHz bounds.
            if (_channels5GHz.Count > 0)
            {
                _max5GHzFreqMhz = _channels5GHz.Max(c => c.MaxFreqMhz);
                _min5GHzFreqMhz = _channels5GHz.Min(c => c.MinFreqMhz);
            }
        }

        private static void Populate24GHzChannels()
        {
            _channels24GHz = new List<Channel>();

            foreach (var channel in WiFiChannelSetBuilder.All24GHzChannels)
            {
                AddChannelIfAllowed(_channels24GHz, channel);
            }

            if (_channels24GHz.Count > 0)
            {
                _max24GHzFreqMhz = _channels24GHz.Max(c => c.MaxFreqMhz);
                _min24GHzFreqMhz = _channels24GHz.Min(c => c.MinFreqMhz);
            }
        }

        /// <summary>
        /// A number on the allowed list only has an effect if the builder's master list holds a
        /// channel with that number; the bool result is not used by either caller.
        /// </summary>
        private static bool AddChannelIfAllowed(List<Channel> channels, Channel channel)
        {
            if (!IsChannelNumberAllowed(channel.ChannelNumber))
            {
                return false;
            }

            channels.Add(channel);
            return true;
        }

        #endregion

        #region Regulatory Restrictions

        /// <summary>
        /// Builds the unrestricted base set: 14 numbers from 1 to 14, 8 from 34 to 48 in steps of
        /// 2, 5 singles from 50 to 64, 4 from 100 to 112, 114, 8 from 116 to 144 and 5 from 149 to
        /// 165, for 45 in all.
        /// </summary>
        private static void PopulateAllowedChannelNumbers()
        {
            _allowedChannelNumbers = new List<uint>();

            for (uint channel = 1; channel <= 14; channel++)
            {
                _allowedChannelNumbers.Add(channel);
            }

            for (uint channel = 34; channel <= 48; channel += 2)
            {
                _allowedChannelNumbers.Add(channel);
            }

            _allowedChannelNumbers.Add(50);
            _allowedChannelNumbers.Add(52);
            _allowedChannelNumbers.Add(56);
            _allowedChannelNumbers.Add(60);
            _allowedChannelNumbers.Add(64);

            for (uint channel = 100; channel <= 112; channel += 4)
            {
                _allowedChannelNumbers.Add(channel);
            }

            _allowedChannelNumbers.Add(114);

            for (uint channel = 116; channel <= 144; channel += 4)
            {
                _allowedChannelNumbers.Add(channel);
            }

            for (uint channel = 149; channel <= 165; channel += 4)
            {
                _allowedChannelNumbers.Add(channel);
            }
        }

        private static void ApplyRegionRestrictions()
        {
            // Rebuilding from the full base set each time means removals from a previous region
            // never carry over.
            PopulateAllowedChannelNumbers();

            // Each code is tested in turn and the first match wins; any code not named here,
            // including a null code, falls through to recipe 2.
            if (_countryCode == "US" || _countryCode == "CA" || _countryCode == "CB" ||
                _countryCode == "MX" || _countryCode == "JM")
            {
                // For "US" recipe 1 removes 34, 38, 42 and 46 plus 12, 13 and 14, leaving 38 of
                // the 45 numbers and 2.4 GHz channels 1 to 11.
                ApplyRegulatoryDomain(1);
                return;
            }

            if (_countryCode == "AU" || _countryCode == "NZ")
            {
                ApplyRegulatoryDomain(9);
                return;
            }

            if (_countryCode == "IL")
            {
                ApplyRegulatoryDomain(6);
                return;
            }

            if (_countryCode == "TR")
            {
                ApplyRegulatoryDomain(8);
                return;
            }

            if (_countryCode == "JP")
            {
                ApplyRegulatoryDomain(3);
                return;
            }

            if (_countryCode == "KR")
            {
                ApplyRegulatoryDomain(7);
                return;
            }

            if (_countryCode == "ZA" || _countryCode == "ZW" || _countryCode == "KE")
            {
                ApplyRegulatoryDomain(10);
                return;
            }

            if (_countryCode == "SG")
            {
                ApplyRegulatoryDomain(4);
                return;
            }

            if (_countryCode == "CN")
            {
                ApplyRegulatoryDomain(5);
                return;
            }

            // For a code such as "DE" recipe 2 removes the four legacy low numbers and 14, leaving
            // 40 numbers and 2.4 GHz channels 1 to 13.
            ApplyRegulatoryDomain(2);
        }

        private static void ApplyRegulatoryDomain(int regulatoryDomain)
        {
            // Recipes only remove numbers, and removing one that is already gone is a no-op, so
            // overlapping removals such as 144 both inside RemoveUNII2ExtendedChannels and on its
            // own are harmless. Recipes 8 and 10 share one body, and a value outside 1 to 10
            // leaves the full base set.
            switch (regulatoryDomain)
            {
                case 1:
                    RemoveLegacyLowChannels();
                    RemoveChannelNumber(12);
                    RemoveChannelNumber(13);
                    RemoveChannelNumber(14);
                    break;
                case 2:
                    RemoveLegacyLowChannels();
                    RemoveChannelNumber(14);
                    break;
                case 3:
                    RemoveUNII3Channels();
                    RemoveChannelNumber(144);
                    break;
                case 4:
                    RemoveUNII2ExtendedChannels();
                    RemoveChannelNumber(14);
                    break;
                case 5:
                    RemoveUNII2ExtendedChannels();
                    RemoveChannelNumber(14);
                    RemoveChannelNumber(34);
                    break;
                case 6:
                    RemoveUNII2ExtendedChannels();
                    RemoveUNII3Channels();
                    RemoveChannelNumber(14);
                    break;
                case 7:
                    RemoveChannelNumber(132);
                    RemoveChannelNumber(136);
                    RemoveChannelNumber(140);
                    RemoveChannelNumber(144);
                    RemoveChannelNumber(14);
                    break;
                case 8:
                case 10:
                    RemoveUNII3Channels();
                    RemoveChannelNumber(144);
                    RemoveChannelNumber(14);
                    break;
                case 9:
                    RemoveLegacyLowChannels();
                    RemoveChannelNumber(120);
                    RemoveChannelNumber(124);
                    RemoveChannelNumber(128);
                    RemoveChannelNumber(144);
                    RemoveChannelNumber(14);
                    break;
            }
        }

        private static bool IsChannelNumberAllowed(uint channelNumber)
        {
            // Linear search over at most 45 entries.
            return _allowedChannelNumbers.IndexOf(channelNumber) >= 0;
        }

        private static void RemoveChannelNumber(uint channelNumber)
        {
            // Only the first occurrence is removed; the base set holds each number once, so one
            // removal is enough.
            int index = _allowedChannelNumbers.IndexOf(channelNumber);
            if (index < 0)
            {
                return;
            }

            _allowedChannelNumbers.RemoveAt(index);
        }

        /// <summary>
        /// Removes 149 to 161 and also 165, which GetChannelsByBand reports separately as UNII4.
        /// </summary>
        private static void RemoveUNII3Channels()
        {
            RemoveChannelNumber(149);
            RemoveChannelNumber(153);
            RemoveChannelNumber(157);
            RemoveChannelNumber(161);
            RemoveChannelNumber(165);
        }

        /// <summary>
        /// Removes only the odd-step numbers 34 to 46; 36, 40, 44 and 48 stay allowed.
        /// </summary>
        private static void RemoveLegacyLowChannels()
        {
            RemoveChannelNumber(34);
            RemoveChannelNumber(38);
            RemoveChannelNumber(42);
            RemoveChannelNumber(46);
        }

        /// <summary>
        /// Covers 100 to 144 in steps of 4; 114 is not in this recipe and stays allowed.
        /// </summary>
        private static void RemoveUNII2ExtendedChannels()
        {
            RemoveChannelNumber(100);
            RemoveChannelNumber(104);
            RemoveChannelNumber(108);
            RemoveChannelNumber(112);
            RemoveChannelNumber(116);
            RemoveChannelNumber(120);
            RemoveChannelNumber(124);
            RemoveChannelNumber(128);
            RemoveChannelNumber(132);
            RemoveChannelNumber(136);
            RemoveChannelNumber(140);
            RemoveChannelNumber(144);
        }

        #endregion

        #region Public Lookups

        /// <summary>
        /// For bands other than SixGHz the band argument is ignored and the number range picks the
        /// list: 6 is looked up in 2.4 GHz and 36 in 5 GHz. Numbers between 15 and 33 or above 165
        /// return null, as does any number the region removed.
        /// </summary>
        public static Channel GetChannel(uint channelNumber, ChannelBand channelBand)
        {
            Channel channel = null;

            if (channelBand == ChannelBand.SixGHz)
            {
                // The null-conditional lets a 6 GHz lookup return null before any region is set;
                // the 2.4 and 5 GHz branches dereference their lists directly and need a region
                // set first.
                channel = _channels6GHz?.FirstOrDefault(c => c.ChannelNumber == channelNumber);
            }
            else if (channelNumber >= 1 && channelNumber <= 14)
            {
                channel = _channels24GHz.FirstOrDefault(c => c.ChannelNumber == channelNumber);
            }
            else if (channelNumber >= 34 && channelNumber <= 165)
            {
                channel = _channels5GHz.FirstOrDefault(c => c.ChannelNumber == channelNumber);
            }

            return channel;
        }

        /// <summary>
        /// Always returns a new list, so callers can reorder or trim it without touching the cached
        /// state, though the Channel objects are shared. The unfiltered flag only affects the 2.4,
        /// 5, combined and 6 GHz cases; Zigbee and UNII-5 to UNII-8 come straight from the builder
        /// without region filtering.
        /// </summary>
        public static List<Channel> GetChannelsByBand(ChannelBand band, bool unfiltered = false)
        {
            var channels = new List<Channel>();

            switch (band)
            {
                case ChannelBand.TwoPointFourGHz:
                    channels.AddRange(unfiltered ? WiFiChannelSetBuilder.All24GHzChannels : _channels24GHz);
                    break;
                case ChannelBand.FiveGHz:
                    channels.AddRange(unfiltered ? WiFiChannelSetBuilder.All5GHzChannels : _channels5GHz);
                    break;
                case ChannelBand.TwoPointFourAndFiveGHz:
                    // The combined case appends 5 GHz after 2.4 GHz, so the result stays in band
                    // order.
                    channels.AddRange(unfiltered ? WiFiChannelSetBuilder.All24GHzChannels : _channels24GHz);
                    channels.AddRange(unfiltered ? WiFiChannelSetBuilder.All5GHzChannels : _channels5GHz);
                    break;
                case ChannelBand.UNII1:
                    if (_unii1Channels == null)
                    {
                        // Built on first use and reused until the next region change; the UNII1 to
                        // UNII4 cases always read the filtered 5 GHz list, whatever unfiltered
                        // says.
                        _unii1Channels = _channels5GHz.Where(c => c.ChannelNumber >= 36 && c.ChannelNumber <= 48);
                    }
                    channels.AddRange(_unii1Channels);
                    break;
                case ChannelBand.UNII2:
                    if (_unii2Channels == null)
                    {
                        // This range also spans 100 to 144, so regions that drop those numbers get
                        // a shorter UNII2 result.
                        _unii2Channels = _channels5GHz.Where(c => c.ChannelNumber >= 52 && c.ChannelNumber <= 144);
                    }
                    channels.AddRange(_unii2Channels);
                    break;
                case ChannelBand.UNII3:
                    if (_unii3Channels == null)
                    {
                        _unii3Channels = _channels5GHz.Where(c => c.ChannelNumber >= 149 && c.ChannelNumber <= 161);
                    }
                    channels.AddRange(_unii3Channels);
                    break;
                case ChannelBand.UNII4:
                    if (_unii4Channels == null)
                    {
                        // Only channel 165 qualifies, so regions using RemoveUNII3Channels get an
                        // empty UNII4 list.
                        _unii4Channels = _channels5GHz.Where(c => c.ChannelNumber == 165);
                    }
                    channels.AddRange(_unii4Channels);
                    break;
                case ChannelBand.Zigbee:
                    channels.AddRange(WiFiChannelSetBuilder.AllZigbeeChannels);
                    break;
                case ChannelBand.SixGHz:
                    channels.AddRange(unfiltered ? WiFiChannelSetBuilder.All6GHzChannels : _channels6GHz);
                    break;
                case ChannelBand.UNII5:
                    channels.AddRange(WiFiChannelSetBuilder.UNII5Channels);
                    break;
                case ChannelBand.UNII6:
                    channels.AddRange(WiFiChannelSetBuilder.UNII6Channels);
                    break;
                case ChannelBand.UNII7:
                    channels.AddRange(WiFiChannelSetBuilder.UNII7Channels);
                    break;
                case ChannelBand.UNII8:
                    channels.AddRange(WiFiChannelSetBuilder.UNII8Channels);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("band");
            }

            return channels;
        }

        /// <summary>
        /// Only the three base bands have stored bounds; sub-bands such as UNII1 or Zigbee throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static float GetMaxFreqMhzForBand(ChannelBand band)
        {
            if (band == ChannelBand.TwoPointFourGHz)
            {
                return _max24GHzFreqMhz;
            }

            if (band == ChannelBand.FiveGHz)
            {
                return _max5GHzFreqMhz;
            }

            if (band == ChannelBand.SixGHz)
            {
                return _max6GHzFreqMhz;
            }

            throw new ArgumentOutOfRangeException("band");
        }

        public static float GetMinFreqMhzForBand(ChannelBand band)
        {
            if (band == ChannelBand.TwoPointFourGHz)
            {
                return _min24GHzFreqMhz;
            }

            if (band == ChannelBand.FiveGHz)
            {
                return _min5GHzFreqMhz;
            }

            if (band == ChannelBand.SixGHz)
            {
                return _min6GHzFreqMhz;
            }

            throw new ArgumentOutOfRangeException("band");
        }

        /// <summary>
        /// The 2.4 GHz range is checked first, and any frequency outside both stored ranges is
        /// reported as 6 GHz, including values below 2.4 GHz. Before a region is set both ranges
        /// are 0 to 0, so 0 maps to 2.4 GHz and anything else to 6 GHz.
        /// </summary>
        public static ChannelBand GetChannelBandByCenterFreqMhz(float channelCenterFreq)
        {
            if (channelCenterFreq >= _min24GHzFreqMhz && channelCenterFreq <= _max24GHzFreqMhz)
            {
                return ChannelBand.TwoPointFourGHz;
            }

            if (channelCenterFreq >= _min5GHzFreqMhz && channelCenterFreq <= _max5GHzFreqMhz)
            {
                return ChannelBand.FiveGHz;
            }

            return ChannelBand.SixGHz;
        }

        public static List<string> GetRegionList()
        {
            // Sorted with the default culture-aware comparison, so the order can differ from the
            // table's own order.
            return _countryCodeDict.Keys.OrderBy(region => region).ToList();
        }

        private static string GetCountryCode(string region)
        {
            // The indexer throws KeyNotFoundException for a name not in the table rather than
            // returning a default code.
            return _countryCodeDict[region];
        }

        public static string GetDefaultRegion()
        {
            return DEFAULT_REGION;
        }

        /// <summary>
        /// Maps the numbers 2, 5 and 6 to the three base bands; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ChannelBand WiSpyChannelBandToNetworkChannelBand(uint band)
        {
            switch (band)
            {
                case 2:
                    return ChannelBand.TwoPointFourGHz;
                case 5:
                    return ChannelBand.FiveGHz;
                case 6:
                    return ChannelBand.SixGHz;
                default:
                    throw new ArgumentOutOfRangeException("band");
            }
        }

        #endregion
    }
}
