/*
 * Four packet metadata value kinds: AP or client data rate, type and direction.
 */
namespace RalnoVan.NetworksPresenter.Windows.Enums {
    public enum PacketMetaDataValueEnum {
        FromApDataRate,
        FromClientDataRate,
        PacketType,
        PacketDirection
    }
}
