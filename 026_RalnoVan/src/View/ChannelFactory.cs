/*
 * Fills a caller-supplied collection from a fixed table of channels and keeps only those whose
 * whole span fits the range given to the constructor. Each Build method first clears the
 * collection, then passes every candidate through addChannel. addChannel filters by range and
 * picks a palette color from how many channels were already accepted. The same collection instance
 * is returned, so callers rebuild it in place.
 */
using System.Drawing;
using System.Collections.ObjectModel;

namespace RalnoVan.View
{
    public sealed class ChannelFactory
    {
        /// <summary>
        /// Nothing checks that the minimum is below the maximum; if it is not, no channel can pass
        /// addChannel.
        /// </summary>
        private readonly float MAX_FREQ_MHZ;
        private readonly float MIN_FREQ_MHZ;
        /// <summary>
        /// Fourteen colors handed out in rotation by addChannel. The array is static, so every
        /// factory shares it.
        /// </summary>
        internal static Color[] preferedColors = new Color[] { Color.FromArgb(0xff, 0, 0), Color.FromArgb(0, 0x66, 0x33), Color.FromArgb(0xcc, 0x99, 0xcc), Color.FromArgb(0xff, 0xcc, 0x33), Color.FromArgb(0, 0x33, 0x66), Color.FromArgb(0x99, 0x99, 0x99), Color.FromArgb(0xff, 0x99, 0), Color.FromArgb(0x99, 0xcc, 0xff), Color.FromArgb(0x73, 0x4e, 0), Color.FromArgb(0xff, 0xcc, 0x66), Color.FromArgb(0x7f, 12, 0xce), Color.FromArgb(0xff, 0x99, 0x99), Color.FromArgb(0, 0x66, 0x99), Color.FromArgb(0x66, 0x99, 0x33) };

        public ChannelFactory(float minFreqMhz, float maxFreqMhz)
        {
            this.MIN_FREQ_MHZ = minFreqMhz;
            this.MAX_FREQ_MHZ = maxFreqMhz;
        }

        /// <summary>
        /// collection must not be null, because Clear is called on it directly. Existing items are
        /// discarded, so a later call replaces the contents instead of merging.
        /// </summary>
        public Collection<Channel> BuildNetworkCollection(Collection<Channel> collection)
        {
            collection.Clear();
            // Width 22 here: channel 1 spans 2401 to 2423 and channel 14 spans 2473 to 2495. A
            // factory range of 2400 to 2500 keeps all fourteen and rejects every 5 GHz entry.
            this.addChannel(collection, new Channel(1, 2412f, 22f));
            this.addChannel(collection, new Channel(2, 2417f, 22f));
            this.addChannel(collection, new Channel(3, 2422f, 22f));
            this.addChannel(collection, new Channel(4, 2427f, 22f));
            this.addChannel(collection, new Channel(5, 2432f, 22f));
            this.addChannel(collection, new Channel(6, 2437f, 22f));
            this.addChannel(collection, new Channel(7, 2442f, 22f));
            this.addChannel(collection, new Channel(8, 2447f, 22f));
            this.addChannel(collection, new Channel(9, 2452f, 22f));
            this.addChannel(collection, new Channel(10, 2457f, 22f));
            this.addChannel(collection, new Channel(11, 2462f, 22f));
            this.addChannel(collection, new Channel(12, 2467f, 22f));
            this.addChannel(collection, new Channel(13, 2472f, 22f));
            this.addChannel(collection, new Channel(14, 2484f, 22f));
            // From here the width is 20. Hex literals are ordinary channel numbers, so 0x24 is 36,
            // which spans 5170 to 5190.
            this.addChannel(collection, new Channel(0x24, 5180f, 20f));
            this.addChannel(collection, new Channel(40, 5200f, 20f));
            this.addChannel(collection, new Channel(0x2c, 5220f, 20f));
            this.addChannel(collection, new Channel(0x30, 5240f, 20f));
            this.addChannel(collection, new Channel(0x34, 5260f, 20f));
            this.addChannel(collection, new Channel(0x38, 5280f, 20f));
            this.addChannel(collection, new Channel(60, 5300f, 20f));
            this.addChannel(collection, new Channel(0x40, 5320f, 20f));
            this.addChannel(collection, new Channel(100, 5500f, 20f));
            this.addChannel(collection, new Channel(0x68, 5520f, 20f));
            this.addChannel(collection, new Channel(0x6c, 5540f, 20f));
            this.addChannel(collection, new Channel(0x70, 5560f, 20f));
            this.addChannel(collection, new Channel(0x74, 5580f, 20f));
            this.addChannel(collection, new Channel(120, 5600f, 20f));
            this.addChannel(collection, new Channel(0x7c, 5620f, 20f));
            this.addChannel(collection, new Channel(0x80, 5640f, 20f));
            this.addChannel(collection, new Channel(0x84, 5660f, 20f));
            this.addChannel(collection, new Channel(0x88, 5680f, 20f));
            this.addChannel(collection, new Channel(140, 5700f, 20f));
            this.addChannel(collection, new Channel(0x95, 5745f, 20f));
            this.addChannel(collection, new Channel(0x99, 5765f, 20f));
            this.addChannel(collection, new Channel(0x9d, 5785f, 20f));
            this.addChannel(collection, new Channel(0xa1, 5805f, 20f));
            this.addChannel(collection, new Channel(0xa5, 5825f, 20f));
            return collection;
        }

        public Collection<Channel> BuildZigbeeCollection(Collection<Channel> collection)
        {
            collection.Clear();
            // Width 2 here. Entries 1 to 10 step by 2, so neighbors share an edge: 906 spans 905
            // to 907 and 908 spans 907 to 909.
            this.addChannel(collection, new Channel(0, 868.3f, 2f));
            this.addChannel(collection, new Channel(1, 906f, 2f));
            this.addChannel(collection, new Channel(2, 908f, 2f));
            this.addChannel(collection, new Channel(3, 910f, 2f));
            this.addChannel(collection, new Channel(4, 912f, 2f));
            this.addChannel(collection, new Channel(5, 914f, 2f));
            this.addChannel(collection, new Channel(6, 916f, 2f));
            this.addChannel(collection, new Channel(7, 918f, 2f));
            this.addChannel(collection, new Channel(8, 920f, 2f));
            this.addChannel(collection, new Channel(9, 922f, 2f));
            this.addChannel(collection, new Channel(10, 924f, 2f));
            // Width 5 from here: channel 11 spans 2402.5 to 2407.5 and 0x1a spans 2477.5 to
            // 2482.5. An upper bound of 2480 therefore drops only that last entry.
            this.addChannel(collection, new Channel(11, 2405f, 5f));
            this.addChannel(collection, new Channel(12, 2410f, 5f));
            this.addChannel(collection, new Channel(13, 2415f, 5f));
            this.addChannel(collection, new Channel(14, 2420f, 5f));
            this.addChannel(collection, new Channel(15, 2425f, 5f));
            this.addChannel(collection, new Channel(0x10, 2430f, 5f));
            this.addChannel(collection, new Channel(0x11, 2435f, 5f));
            this.addChannel(collection, new Channel(0x12, 2440f, 5f));
            this.addChannel(collection, new Channel(0x13, 2445f, 5f));
            this.addChannel(collection, new Channel(20, 2450f, 5f));
            this.addChannel(collection, new Channel(0x15, 2455f, 5f));
            this.addChannel(collection, new Channel(0x16, 2460f, 5f));
            this.addChannel(collection, new Channel(0x17, 2465f, 5f));
            this.addChannel(collection, new Channel(0x18, 2470f, 5f));
            this.addChannel(collection, new Channel(0x19, 2475f, 5f));
            this.addChannel(collection, new Channel(0x1a, 2480f, 5f));
            return collection;
        }

        private void addChannel(Collection<Channel> networks, Channel net)
        {
            // Both comparisons are inclusive, so an edge landing exactly on a bound is kept. A
            // rejected channel has already been constructed and has still used up a Channel.Index
            // value.
            if ((net.MinFreqMhz >= this.MIN_FREQ_MHZ) && (net.MaxFreqMhz <= this.MAX_FREQ_MHZ))
            {
                // Count is read before Add and equals the number already accepted. The first kept
                // channel therefore gets color 0, and the fifteenth wraps back to color 0.
                net.Color = preferedColors[networks.Count % preferedColors.Length];
                networks.Add(net);
            }
        }
    }
}
