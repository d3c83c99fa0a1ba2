/*
 * Comparable banner priority that wraps a single integer, which the parameterless constructor sets
 * to zero.
 */
using System;

namespace RalnoVan.Inssider.Models
{
    public partial class BannerPriority : IComparable<BannerPriority>
    {
        private int _priority;

        public int ItsPriority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public int CompareTo(BannerPriority bannerDetails)
        {
            int current = ItsPriority;
            int compared = bannerDetails.ItsPriority;
            // The comparison runs in reverse, so a higher number sorts first. With this at 5 and
            // the argument at 2, it computes 2.CompareTo(5), which is negative, so 5 comes ahead
            // of 2 in an ascending sort.
            return compared.CompareTo(current);
        }

        public BannerPriority(int priority)
        {
            ItsPriority = priority;
        }

        public BannerPriority()
        {
            ItsPriority = 0;
        }
    }
}
