/*
 * Three envelope kinds, Data, Control and Management, with implicit values zero to two.
 */
namespace RalnoVan.NetworksPresenter.Windows.Enums {
    public enum EnvelopeType {
        Data,
        Control,
        Management
    }
}
