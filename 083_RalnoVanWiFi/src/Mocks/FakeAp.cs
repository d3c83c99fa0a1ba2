/*
 * Wraps an IAccessPoint reference that, being readonly, can only be assigned at construction.
 */
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Mocks
{
    public class FakeAp
    {
        private readonly IAccessPoint ItsAp;
    }
}
