namespace RalnoVan.Provisioning.Windows.Services
{
    /// <summary>
    /// Stores the single login token: save, read and delete.
    /// </summary>
    public interface ITokenRepository
    {
        void SaveToken(string token);

        string ReadToken();

        void DeleteToken();
    }
}
