namespace RalnoVan.Infrastructure.Enums {
    public enum InternetConnectionStatus {

        Unknown,

        Connected,

        Disconnected

    }

}
