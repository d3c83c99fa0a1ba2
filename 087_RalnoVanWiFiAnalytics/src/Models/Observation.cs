/*
 * Describes one Wi-Fi analysis finding: a constructor stores the type, band and optional metadata
 * strings, then AssignDescription derives a priority, display name, explanatory text and, for some
 * types, a help link from the type. Metadata entries are spliced into the text, so the constructor
 * used must supply as many entries as the chosen type reads. CompareTo orders findings by band,
 * then type, then first metadata entry, so a sorted list groups them per band. ToString gives a
 * short band-type key.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Enums;

namespace RalnoVan.WiFiAnalytics.Models
{
    public class Observation : IComparable<Observation>
    {
        #region props

        /// <summary>
        /// Read-only from outside; set once in each constructor before AssignDescription switches
        /// on it.
        /// </summary>
        public ObservationType ItsType { get; private set; }

        /// <summary>
        /// Set only by AssignDescription from the type; the branch for unmatched types falls back
        /// to Medium.
        /// </summary>
        public ObservationPriority ItsPriority { get; private set; }

        public IBaseDeviceDetails ItsBaseDevice { get; private set; }

        /// <summary>
        /// First key in CompareTo, and its description text feeds the names and messages of the
        /// band-specific types.
        /// </summary>
        public ChannelBand ItsChannelBand { get; private set; }

        /// <summary>
        /// Built once by AssignDescription by concatenating ItsMetaData entries, so later changes
        /// to the metadata list or property do not alter the text.
        /// </summary>
        public string ItsObservationText { get; private set; }

        /// <summary>
        /// Short label, not unique per type: both band-coverage types produce the band description
        /// followed by " Coverage".
        /// </summary>
        public string ItsFriendlyName { get; private set; }

        /// <summary>
        /// may be null; contains info for further processing of observation.
        /// Values will vary depending on type.
        /// </summary>
        public List<string> ItsMetaData { get; set; }

        /// <summary>
        /// Stays null unless AssignDescription sets a link, which only the configuration-mismatch,
        /// security-mismatch, printer-network, non-standard-channel, WEP and WPA branches do;
        /// callers can still set it afterward.
        /// </summary>
        public string ItsForumUrl { get; set; }

        /// <summary>
        /// Null when built through the two-argument constructor; otherwise whatever the caller
        /// passes, and not read anywhere in this class.
        /// </summary>
        public string ItsContextId { get; set; }

        #endregion props


        /// <summary>
        /// Builds an observation without metadata, so it only suits types whose branch never
        /// indexes ItsMetaData, such as No24GhzClients, SecurityMismatch or the three
        /// security-level types; branches reading ItsMetaData[0] throw on the null list.
        /// </summary>
        public Observation(ObservationType type, ChannelBand band)
        {
            ItsType = type;
            ItsChannelBand = band;
            ItsMetaData = null;
            ItsContextId = null;
            // Runs last because it reads ItsType, ItsChannelBand and ItsMetaData, which must
            // already be assigned.
            AssignDescription();
        }
        /// <summary>
        /// Wraps the single string in a new one-element list, enough for types reading
        /// ItsMetaData[0] but not for CrowdedBssid, BusyBssid or BusyNeighborsOnChannel, which also
        /// read index 1.
        /// </summary>
        public Observation(ObservationType type, ChannelBand band, string metadata, string context)
        {
            ItsType = type;
            ItsChannelBand = band;
            ItsMetaData = new List<string>();
            ItsMetaData.Add(metadata);
            ItsContextId = context;
            AssignDescription();
        }

        /// <summary>
        /// Stores the caller's list reference itself, so later edits to that list change what
        /// CompareTo compares; the types reading index 1 need at least two entries here.
        /// </summary>
        public Observation(ObservationType type, ChannelBand band, List<string> metadata, string context)
        {
            ItsType = type;
            ItsChannelBand = band;
            ItsMetaData = metadata;
            ItsContextId = context;
            AssignDescription();
        }

        /// <summary>
        /// Orders by band, then type, both by enum order, then puts observations with metadata
        /// ahead of those without, then compares first metadata strings with current-culture string
        /// ordering. A null other sorts after this instance.
        /// </summary>
        public int CompareTo(Observation other)
        {
            if (other == null)
                return -1;
            if (ItsChannelBand != other.ItsChannelBand)
                return ItsChannelBand.CompareTo(other.ItsChannelBand);
            if (ItsType != other.ItsType)
                return ItsType.CompareTo(other.ItsType);
            // Example: same band and type, this has null metadata and other has ["6"]; returns 1,
            // so the one with metadata comes first.
            if (ItsMetaData == null && other.ItsMetaData != null)
                return 1;
            if (ItsMetaData != null && other.ItsMetaData == null)
                return -1;
            // At this point a null can only mean both lists are null, which count as equal.
            if (ItsMetaData == null || other.ItsMetaData == null)
                return 0;
            // Only the first entry decides, so observations differing in later entries compare
            // equal. Values compare as text: channel "11" sorts before "6".
            return ItsMetaData[0].CompareTo(other.ItsMetaData[0]);

        }

        /// <summary>
        /// Fills priority, friendly name, text and sometimes the forum link from ItsType; every
        /// constructor calls it after setting the fields it reads.
        /// </summary>
        private void AssignDescription()
        {
            switch (ItsType)
            {
                case ObservationType.ConfigurationMismatch:
                    ItsPriority = ObservationPriority.VeryHigh;
                    ItsFriendlyName = "" + ItsChannelBand.GetDescription() + " Configuration Mismatch";
                    ItsForumUrl = "https://help.example/observation-configuration-mismatch";
                    // ItsMetaData[0] names the setting that differs between access points, ending
                    // the sentence as "...configured with the same <setting>."
                    ItsObservationText =
                        "Your access points in the " + ItsChannelBand.GetDescription() +
                        " Band are not all configured with the same " + ItsMetaData[0] +
                        ". We recommend configuring all access points in each band the same.";
                    break;
                // Reads no metadata, so the two-argument constructor is enough for this type.
                case ObservationType.No24GhzClients:
                    ItsPriority = ObservationPriority.Low;
                    ItsFriendlyName = "No 2.4 GHz Clients";
                    ItsObservationText =
                        "It looks like you don't have any 2.4 GHz clients; great job! You may be able to turn off 2.4 GHz completely.";
                    break;
                case ObservationType.NotEnoughBandCoverage:
                    ItsPriority = ObservationPriority.High;
                    // Unlike the name, the message text is fixed and does not mention the band.
                    ItsFriendlyName = ItsChannelBand.GetDescription() + " Coverage";
                    ItsObservationText =
                        "We recommend having 2-3 access points in range to provide " +
                        "secondary coverage as a backup in case something goes wrong with the primary access point.";
                    break;
                case ObservationType.SecurityMismatch:
                    ItsPriority = ObservationPriority.VeryHigh;
                    ItsForumUrl = "https://help.example/observation-security-mismatch";
                    ItsFriendlyName = "Security Mismatch";
                    ItsObservationText =
                        "Uh oh, the security settings on your access points don’t seem to match! We strongly recommend configuring all" +
                        " your APs to use the same security setting, such as WPA2.";
                    break;
                case ObservationType.TooMuchBandCoverage:
                    ItsPriority = ObservationPriority.High;
                    ItsFriendlyName = "" + ItsChannelBand.GetDescription() + " Coverage";
                    ItsObservationText =
                        "There are a LOT of access points in range. " +
                        "This can cause clients to 'stick' and also clutters the RF space.";
                    break;
                case ObservationType.Wide24GhzChannel:
                    ItsPriority = ObservationPriority.High;
                    ItsFriendlyName = "Too Wide 2.4 GHz Channel";
                    ItsObservationText =
                        "We recommend against using 40 MHz channels in the 2.4 GHz band. The entire 2.4 GHz band is less than 100 MHz wide, and even standard 20 MHz-wide channels create enough overlap to be detrimental. Using a channel wider than 20 MHz won’t usually improve your throughput, and can increase the retry rate for all networks in the 2.4 GHz band, which is bad for everyone.";
                    break;
                case ObservationType.HpPrinterNetwork:
                    ItsPriority = ObservationPriority.High;
                    ItsForumUrl = "https://help.example/observation-hp-printer";
                    ItsFriendlyName = "HP Printer Network";
                    // ItsMetaData[0] is the network name, placed inside single quotes in the text.
                    ItsObservationText =
                        "The network '" + ItsMetaData[0] +
                        "' is from an HP Printer. This is can be a security risk if the printer is also connected to your local network. We recommend disabling Wi-Fi Direct if the printer is also connected to the local network.";
                    break;
                case ObservationType.NonStandard24GhzChannel:
                    ItsPriority = ObservationPriority.High;
                    ItsForumUrl = "https://help.example/choose-24ghz-channel";
                    ItsFriendlyName = "Non-Standard 2.4 GHz Channel";
                    // ItsMetaData[0] is the channel as text; for example "3" yields "using channel
                    // 3, which is not a standard channel".
                    ItsObservationText = "An access point in your network is using channel " + ItsMetaData[0] +
                                         ", which is not a standard channel and overlaps with the standard channels of 1, 6, and 11. Using non-standard channels decreases the throughput for everyone and can increase the retry rate.";
                    break;
                case ObservationType.Overlapping24GhzChannel:
                    ItsPriority = ObservationPriority.High;
                    ItsFriendlyName = "Overlapping Network in 2.4 GHz";
                    ItsObservationText = "Your 2.4 GHz access point " + ItsMetaData[0] +
                                         " is being overlapped by a network on a non-standard channel. This will impact your network performance.";
                    break;
                case ObservationType.OnQuietest24GhzChannel:
                    ItsFriendlyName = "Quietest 2.4 GHz Channel";
                    ItsPriority = ObservationPriority.Low;
                    // ItsMetaData[0] follows "You are using" with no "channel" prefix, so the
                    // caller's string alone decides how it reads.
                    ItsObservationText = "You are using " + ItsMetaData[0] +
                                         ", which is currently the quietest channel in the 2.4 GHz Band. This should give you good performance.";
                    break;
                case ObservationType.RecommendQuiet24GhzChannel:
                    ItsFriendlyName = "Quieter 2.4 GHz Channel";
                    ItsPriority = ObservationPriority.Medium;
                    // Here the text already supplies "Channel ", so ItsMetaData[0] should hold
                    // just the channel value.
                    ItsObservationText = "Channel " + ItsMetaData[0] +
                                         " is currently the quietest channel in the 2.4 GHz Band. Your performance may improve by switching to this channel.";
                    break;
                case ObservationType.OnLeastCrowdedChannel:
                    ItsFriendlyName = "Least Crowded 2.4 GHz Channel";
                    ItsPriority = ObservationPriority.Low;
                    ItsObservationText = "You are using " + ItsMetaData[0] +
                                         ", which is currently the least crowded channel in the 2.4 GHz Band. This should give you good performance.";
                    break;
                case ObservationType.RecommendLeastCrowdedChannel:
                    ItsFriendlyName = "Less Crowded 2.4 GHz Channel";
                    ItsPriority = ObservationPriority.Medium;
                    ItsObservationText = "Channel " + ItsMetaData[0] +
                                         " is currently the least crowded channel in the 2.4 GHz Band. Your performance may improve by switching to this channel.";
                    break;
                case ObservationType.WepSecurity:
                    ItsPriority = ObservationPriority.VeryHigh;
                    ItsForumUrl = "https://help.example/learn-more-wep";
                    ItsFriendlyName = "Weak Security (WEP)";
                    ItsObservationText =
                        "WEP Security is enabled on your network. WEP is highly insecure and can be cracked in less than 30 seconds. We recommend using " +
                        "WPA2 level security.";
                    break;
                case ObservationType.WpaSecurity:
                    ItsPriority = ObservationPriority.High;
                    ItsForumUrl = "https://help.example/observation-wpa-security";
                    ItsFriendlyName = "Weak Security (WPA)";
                    ItsObservationText =
                        "It looks like WPA security is enabled on your network. WPA is an older protocol and is vulnerable to attack. We recommend using WPA2 security.";
                    break;
                case ObservationType.StrongSecurity:
                    ItsPriority = ObservationPriority.Low;
                    ItsFriendlyName = "Strong Security (WPA2)";
                    ItsObservationText = "Great job! You are using WPA2 Security";
                    break;
                case ObservationType.TopTalker:
                    ItsPriority = ObservationPriority.Medium;
                    ItsFriendlyName = "Busy Client";
                    // ItsMetaData[0] names the client; this class does no airtime check, the 10%
                    // figure only appears in the wording.
                    ItsObservationText = ItsMetaData[0] + " is using over 10% of the airtime; we call this a \"top\" talker.";
                    break;
                case ObservationType.CrowdedBssid:
                    ItsPriority = ObservationPriority.High;
                    ItsFriendlyName = "Crowded Access Point";
                    // Needs two entries: index 0 is the access point name and index 1 its band, so
                    // ["Office", "5 GHz"] gives "the Office (5 GHz band) access point".
                    ItsObservationText = "A lot of clients are connected to the " + ItsMetaData[0] + " (" +
                                         ItsMetaData[1] + " band) access point. This could reduce the throughput of each client.";
                    break;
                case ObservationType.BusyBssid:
                    ItsPriority = ObservationPriority.High;
                    ItsFriendlyName = "Extremely Busy Access Point";
                    // Same two-entry layout as CrowdedBssid: name first, then band.
                    ItsObservationText = "The " + ItsMetaData[0] + " (" + ItsMetaData[1] +
                                         " band) access point is extremely busy and has exceeded 50% airtime utilization. This is likely reducing throughput of clients.";
                    break;
                case ObservationType.BusyNeighborsOnChannel:
                    ItsPriority = ObservationPriority.High;
                    ItsFriendlyName = "Extremely Busy Channel";
                    // Indices appear in reverse order: index 1 is the channel and index 0 the
                    // network named at the end, so ["Home", "6"] gives "Channel 6 is extremely
                    // busy ... airtime for Home to serve your clients."
                    ItsObservationText = "Channel " + ItsMetaData[1] +
                                         " is extremely busy with traffic from other networks. This leaves less airtime for " + ItsMetaData[0] + " to serve your clients.";
                    break;
                case ObservationType.HighRetryRate:
                    ItsPriority = ObservationPriority.Medium;
                    ItsFriendlyName = "High Retry Rate";
                    // ItsMetaData[0] names the client whose retry rate is high.
                    ItsObservationText = ItsMetaData[0] +
                                         " has a retry rate over 40%. A temporary spike in retry rate is normal. If this is persistent" +
                                         " the client likely has a poor WiFi connection.";
                    break;
                // Types without a branch still yield a usable object: Medium priority, a
                // placeholder name, and text naming the enum value, such as "MISSING Observation
                // text for <type>".
                default:
                    ItsPriority = ObservationPriority.Medium;
                    ItsFriendlyName = "MISSING";
                    ItsObservationText = "MISSING Observation text for " + ItsType;
                    break;
            }
        }

        
        /// <summary>
        /// Uses enum names rather than descriptions, so a SecurityMismatch observation gives
        /// "&lt;band name&gt;-SecurityMismatch"; metadata is omitted, so distinct observations can
        /// share this string.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "{0}-{1}",
                ItsChannelBand,
                ItsType
                );
        }
    }
}
