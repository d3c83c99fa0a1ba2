using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Inssider;
using RalnoVan.UserOnboarding.Interfaces;

namespace RalnoVan.UserOnboarding.ViewModels
{
    internal partial class CardViewModel
    {
        /// <summary>
        /// The tour's cards in their sort order; next and previous step through them, each shown by the card content
        /// composer.
        /// </summary>
        [ImportingConstructor]
        public CardViewModel(ICardContentComposer cardContentComposer, [ImportMany] IEnumerable<BaseCardContentViewModel> cardContents)
        {
            _cardContentComposer = cardContentComposer;
            _cardContents = new ObservableCollection<BaseCardContentViewModel>(cardContents.OrderBy(card => card.ItsSortOrder));
            ItsNextCommand = new DelegateCommand(() => ShowCard(_currentIndex + 1));
            ItsPreviousCommand = new DelegateCommand(() => ShowCard(_currentIndex - 1));
        }

        /// <summary>
        /// Shows the card at the index, kept within the cards, in the card content region (once the card view stands
        /// in the tour's window).
        /// </summary>
        internal void ShowCard(int index)
        {
            if (_cardContents.Count == 0)
                return;
            _currentIndex = Math.Max(0, Math.Min(index, _cardContents.Count - 1));
            _cardContentComposer.Compose(_cardContents[_currentIndex]);
        }

        /// <summary>
        /// Lets go of the tour's cards.
        /// </summary>
        public void Dispose()
        {
            _cardContents?.Clear();
        }
    }
}
