/*
 * Declares a switchable component contract with just on and off calls.
 */
namespace RalnoVan.Local.WiSpy.Interface
{
    public interface IWiSpyComponent
    {
        void TurnOn();
        void TurnOff();
    }
}
