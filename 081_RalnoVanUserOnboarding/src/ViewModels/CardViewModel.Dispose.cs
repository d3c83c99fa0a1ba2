namespace RalnoVan.UserOnboarding.ViewModels
{
    internal partial class CardViewModel
    {
        /// <summary>
        /// Lets go of the tour's cards.
        /// </summary>
        public void Dispose()
        {
            _cardContents?.Clear();
        }
    }
}
