/*
 * Exports proxy credentials to MEF as ICredentials, exposing a user name plus the password both as
 * plain text and as a SecureString.
 */
using RalnoVan.Infrastructure.Interfaces;
using System.ComponentModel.Composition;
using System.Security;

namespace RalnoVan.Infrastructure.Mac.Services
{
      #region --------> ProxyCredentials..............................................................

   [Export(typeof(ICredentials))]
   public partial class ProxyCredentials : ICredentials
   {
      #region Properties

      /// <summary>
      /// These properties are get-only, so they can be assigned only during construction.
      /// </summary>
      public string          ItsUser       { get; }
      public string          ItsPass      { get; }
      public SecureString    ItsSecurePass { get; }

      #endregion

      #region Members

      private string _ItsUser;
      private string _ItsPass;

      #endregion
   }


   #endregion
}
