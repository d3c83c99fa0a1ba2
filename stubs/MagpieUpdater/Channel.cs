// Stand-in for MagpieUpdater (not served by any registry here): one update on offer in a channel.
using System;

namespace MagpieUpdater.Models
{
    public class Channel
    {
        public Version Version { get; set; }

        public DateTime BuildDate { get; set; }
    }
}
