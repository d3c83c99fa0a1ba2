namespace RalnoVan.UserOnboarding.Interfaces
{
    using System.Windows.Controls;
    using RalnoVan.UserOnboarding.ViewModels;

    /// <summary>
    /// A view shown inside a card, exposing the view model that supplies its content.
    /// </summary>
    internal interface ICardContentView
    {
        /// <summary>
        /// Gets the its content view model.
        /// </summary>
        /// <value>
        /// The its content view model.
        /// </value>
        BaseCardContentViewModel ItsContentViewModel { get; }
    }
}
