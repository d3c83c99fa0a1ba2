/*
 * An IDeviceFilter that accepts every device id, rejecting none.
 */
namespace RalnoVan.Model.WiSpy {
    public sealed class FilterPassthrough : IDeviceFilter {
        public bool Accept(string deviceId) {
            return true;
        }
    }
}
