/*
 * Exported through MEF as the ICardContentComposer implementation, this partial class holds a
 * Prism region manager, a list of card content views, and a nested holder for one card view model.
 */
namespace RalnoVan.UserOnboarding
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows;
    using Microsoft.Practices.Prism.Regions;
    using RalnoVan.UserOnboarding.Interfaces;
    using RalnoVan.UserOnboarding.ViewModels;

    [Export(typeof(ICardContentComposer))]
    internal partial class CardContentComposer : ICardContentComposer
    {
        private readonly IRegionManager _regionManager;

        private readonly List<ICardContentView> _prefixSectionViews;

        private sealed class PendingCardState
        {
            public BaseCardContentViewModel ViewModel;
        }
    }
}
