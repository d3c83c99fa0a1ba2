/*
 * Defines a contract with a single read-only boolean flag, exposed through a property getter.
 */
namespace RalnoVan.Inssider.Interfaces
{
    public interface IUserOnboardingFeatureEnabler
    {
        bool ItsFeatureEnabledFlag { get; }
    }
}
