using System.Collections;
using System.ComponentModel;
using System.Net;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    /// <summary>
    /// Orders client objects by their DeviceIpAddress for grid sorting; anything that is not an
    /// IClientDetails is compared as if it had no address.
    /// </summary>
    public class IpAddressComparer : RalnoVan.NetworksPresenter.Windows.Interfaces.ICustomSorter, IComparer
    {
        public ListSortDirection SortDirection { get; set; }

        public int Compare(object x, object y)
        {
            string stringIpAddress = (x is IClientDetails) ? (x as IClientDetails).DeviceIpAddress : null;
            string otherStringIpAddress = (y is IClientDetails) ? (y as IClientDetails).DeviceIpAddress : null;

            // Items with no parseable address sort below those with one, so in Descending they
            // move to the end instead of the start.
            int result = CompareIpAddresses(stringIpAddress, otherStringIpAddress);

            if (SortDirection == ListSortDirection.Descending)
            {
                // Flipping the sign reverses the whole order, including where the unparseable
                // addresses fall.
                result *= -1;
            }

            return result;
        }

        private static int CompareIpAddresses(string a, string b)
        {
            IPAddress ipA = null;
            IPAddress ipB = null;
            
            // The empty check runs first so TryParse is never called on a missing address; both
            // such cases count as unparsed.
            bool parsedA = !string.IsNullOrEmpty(a) && IPAddress.TryParse(a, out ipA);
            bool parsedB = !string.IsNullOrEmpty(b) && IPAddress.TryParse(b, out ipB);
            if (!parsedA && !parsedB)
            {
                // Neither are valid IPs, consider it a match for now. could make this more complex if we find that to be a bad assumption.
                return 0; 
            }

            if (!parsedA)
            {
                // A is not a valid IP, but B is. Consider valid IP greater than non-IP string.
                return -1;
            }

            if (!parsedB)
            {
                // B is not a valid IP, but A is. Consider valid IP greater than non-IP string.
                return 1;
            }

            // Different address families are ordered by address family, so IPv6 sorts above IPv4
            if (ipA.AddressFamily != ipB.AddressFamily)
            {
                // AddressFamily values differ, so an IPv6 address (InterNetworkV6) sorts above any
                // IPv4 address (InterNetwork).
                return ipA.AddressFamily >= ipB.AddressFamily ? 1 : -1;
            }

            // If we get here, both IPs are same type.
            byte[] ipAddressBytesA = ipA.GetAddressBytes();
            byte[] ipAddressBytesB = ipB.GetAddressBytes();
            // Both arrays have the same length here because the families match: 4 bytes for IPv4,
            // 16 for IPv6.
            for (int i = 0; i < ipAddressBytesA.Length; i++ )
            {
                if (ipAddressBytesA[i] > ipAddressBytesB[i])
                {
                    return 1;
                }
                 
                if (ipAddressBytesA[i] < ipAddressBytesB[i])
                {
                   return -1;
                }               
            }

            // If we get here, the IPs are identical
            return 0;
        }
    }
}
