/*
 * Four capture export choices; NetworksPresenterMagicStrings.PcapSaveOptionNames has a same-named
 * label for each, with EyePA spelled EYEPA there.
 */
namespace RalnoVan.NetworksPresenter.Windows.Enums {
    public enum PcapSaveOptionsEnum {
        EyePA,
        Wireshark,
        Omnipeek,
        PCAP
    }
}
