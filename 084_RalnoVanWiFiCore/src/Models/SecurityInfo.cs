using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The encryption methods seen so far, gathered as flags.
    /// </summary>
    public class SecurityInfo
    {
        public WlanEncryptionTypes ItsEncryptionTypes { get; private set; }

        public void AddSecurityMethod(WlanEncryptionTypes encryption)
        {
            ItsEncryptionTypes |= encryption;
        }

        /// <summary>
        /// True when only open access was seen (or nothing at all).
        /// </summary>
        public bool IsOpen
        {
            get { return (ItsEncryptionTypes & ~WlanEncryptionTypes.OPEN) == WlanEncryptionTypes.UNKNOWN; }
        }
    }
}
