namespace RalnoVan.Provisioning.Windows.Services
{
    /// <summary>
    /// The older names the profile menu and the bottom notification (049 UserProfileViewModel, BottomNotificationViewModel) use for a token repository.
    /// </summary>
    public static class TokenRepositoryNames
    {
        extension(ITokenRepository tokenRepository)
        {
            public string ItsToken => tokenRepository.ReadToken();

            public void ClearToken()
            {
                tokenRepository.DeleteToken();
            }

            /// <summary>
            /// The bottom notification's name: its restart prompt drops the stored sign-in token.
            /// </summary>
            public void ResetLicensingToken()
            {
                tokenRepository.DeleteToken();
            }
        }
    }
}
