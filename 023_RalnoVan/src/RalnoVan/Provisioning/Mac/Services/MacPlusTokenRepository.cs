using System.ComponentModel.Composition;
using Foundation;
using RalnoVan.Provisioning.Windows.Services;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Provisioning.Mac.Services
{
    /// <summary>
    /// Keeps the Plus program's sign-in token in the user defaults; signing out removes it, so the
    /// next start finds no stored user and shows the sign-in window.
    /// </summary>
    [Export(typeof(ITokenRepository))]
    public class MacPlusTokenRepository : ITokenRepository
    {
        private const string TokenKey = "DownloadToken";

        public void SaveToken(string token)
        {
            NSUserDefaults.StandardUserDefaults.SetString(token, TokenKey);
            NSUserDefaults.StandardUserDefaults.Synchronize();
        }

        public string ReadToken()
        {
            return NSUserDefaults.StandardUserDefaults.StringForKey(TokenKey);
        }

        public void DeleteToken()
        {
            NSUserDefaults.StandardUserDefaults.RemoveObject(TokenKey);
            NSUserDefaults.StandardUserDefaults.Synchronize();
        }
    }
}
