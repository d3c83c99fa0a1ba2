using System.Collections.Generic;

namespace RalnoVan.Provisioning.Models
{
    /// <summary>
    /// The notices of one answer of the web service (also the bottom notification's cache file).
    /// </summary>
    public class WebToastResponse
    {
        public List<Toast> Toasts { get; set; }
    }
}
