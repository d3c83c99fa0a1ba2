/*
 * Declares the one-method contract that composes card content from a view model.
 */
namespace RalnoVan.UserOnboarding.Interfaces
{
    using RalnoVan.UserOnboarding.ViewModels;
    using Microsoft.Practices.Prism.Regions;

    internal interface ICardContentComposer
    {
        void Compose(BaseCardContentViewModel characterCardSection);
    }
}
