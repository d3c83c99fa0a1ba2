namespace RalnoVan.Provisioning.Windows.Services
{
    /// <summary>
    /// The older names the profile menu (049 UserProfileViewModel) uses for a token repository.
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
        }
    }
}
