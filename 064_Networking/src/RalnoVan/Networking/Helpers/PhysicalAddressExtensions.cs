using System;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace RalnoVan.Networking.Helpers
{
    /// <summary>
    /// Contains extension methods for PhysicalAddress objects.
    /// </summary>
    public static class PhysicalAddressExtensions
    {
        /// <summary>
        /// Gets whether or not this address is a valid address.
        /// </summary>
        public static bool IsValid(this PhysicalAddress physicalAddress)
        {
            // A null address throws when read and is caught below, so callers get false instead of
            // an exception.
            try
            {
                byte[] bytes = physicalAddress.GetAddressBytes();
                // Only 48-bit addresses pass; empty or longer addresses return false.
                return bytes.Length == 6;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Physical Address Extension" + ex.Message);
                return false;
            }
        }
    }
}
