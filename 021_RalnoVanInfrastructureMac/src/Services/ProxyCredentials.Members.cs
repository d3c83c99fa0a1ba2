using System.Collections.Generic;
using System.Security;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Infrastructure.Mac.Services
{
   public partial class ProxyCredentials
   {
      /// <summary>
      /// Saved credentials by key, for this run of the program.
      /// </summary>
      private static readonly Dictionary<string, ProxyCredentials> _saved = new Dictionary<string, ProxyCredentials>();

      public ProxyCredentials()
      {
      }

      private ProxyCredentials(string user, string password)
      {
         _ItsUser = user;
         _ItsPass = password;
         ItsUser = user;
         ItsPass = password;
         if (password != null)
         {
            var secure = new SecureString();
            foreach (char c in password)
            {
               secure.AppendChar(c);
            }
            secure.MakeReadOnly();
            ItsSecurePass = secure;
         }
      }

      public void Save(string user, string password, string key)
      {
         lock (_saved)
         {
            _saved[key ?? string.Empty] = new ProxyCredentials(user, password);
         }
      }

      /// <summary>
      /// The credentials saved under the key; null when there are none.
      /// </summary>
      public ICredentials Load(string key)
      {
         lock (_saved)
         {
            ProxyCredentials credentials;
            return _saved.TryGetValue(key ?? string.Empty, out credentials) ? credentials : null;
         }
      }
   }
}
