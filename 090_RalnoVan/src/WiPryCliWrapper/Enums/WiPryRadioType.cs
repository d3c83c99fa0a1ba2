/*
 * Labels the radio band attached to each received list of float readings.
 */
namespace RalnoVan.WiPryCliWrapper.Enums
{
    public enum WiPryRadioType
    {
        TwoFourGHz,
        FiveGHz,
        SixEGHz,
        DualTwoFiveGHz
    }
}
