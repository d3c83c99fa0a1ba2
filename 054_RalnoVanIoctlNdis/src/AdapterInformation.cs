using System;

namespace RalnoVan.IoctlNdis
{
    /// <summary>
    /// One network card as the registry lists it (read by AdapterReader).
    /// </summary>
    public class AdapterInformation
    {
        public String Title { get; set; }
        public String Description { get; set; }
        public String ServiceName { get; set; }
    }
}
