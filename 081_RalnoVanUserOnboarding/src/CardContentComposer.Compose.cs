using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.UserOnboarding.Interfaces;
using RalnoVan.UserOnboarding.ViewModels;

namespace RalnoVan.UserOnboarding
{
    internal partial class CardContentComposer
    {
        [ImportingConstructor]
        public CardContentComposer(IRegionManager regionManager, [ImportMany] IEnumerable<ICardContentView> cardContentViews)
        {
            _regionManager = regionManager;
            _prefixSectionViews = cardContentViews.ToList();
        }

        /// <summary>
        /// Puts the view that shows the given card into the card's content region, or brings it back there when it
        /// was shown before; a card no view shows is left out.
        /// </summary>
        public void Compose(BaseCardContentViewModel characterCardSection)
        {
            ICardContentView view = _prefixSectionViews.FirstOrDefault(v => ReferenceEquals(v.ItsContentViewModel, characterCardSection));
            if (view != null)
            {
                _regionManager.SetUpView(UserOnboardingMagicStrings.RegionNames.CardContentRegionName, (IFrameworkInputElement)view);
                _regionManager.Regions[UserOnboardingMagicStrings.RegionNames.CardContentRegionName].Activate(view);
            }
        }
    }
}
