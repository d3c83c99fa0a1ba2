using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The names WiFiCollections keeps a network group by: its BSSIDs (the group's own set), its
    /// id and its starred flag.
    /// </summary>
    public partial class NetworkGroup
    {
        public ICollection<IBssidDetails> ItsBssidDetails
        {
            get { return ItsBssidBackingDictionary; }
        }

        public Guid ItsGuid
        {
            get { return ItsId; }
        }

        public bool IsStarred()
        {
            return ItsStarredFlag;
        }

        /// <summary>
        /// Stars or unstars the group.
        /// </summary>
        public void Tag(bool starred)
        {
            ItsStarredFlag = starred;
        }
    }
}
