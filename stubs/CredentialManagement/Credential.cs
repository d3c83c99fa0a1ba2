// Stand-in for CredentialManagement (not served by any registry here): credentials saved to and loaded from a store kept in this process.
using System.Collections.Generic;
using System.Security;

namespace CredentialManagement
{
    public enum PersistanceType
    {
        Enterprise
    }

    public enum CredentialType
    {
        Generic
    }

    /// <summary>
    /// A user name and password saved under a target name. The operating system's credential store
    /// is not there under Mono, so saved credentials are kept in a store of this process: they
    /// outlive the Credential object, not the process, and nothing is written to disk.
    /// </summary>
    public class Credential
    {
        private static readonly Dictionary<string, Credential> Store = new Dictionary<string, Credential>();

        public Credential()
        {
        }

        public Credential(string username, string password, string target)
        {
            Username = username;
            Password = password;
            Target = target;
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public string Target { get; set; }

        public PersistanceType PersistanceType { get; set; }

        public CredentialType Type { get; set; }

        public SecureString SecurePassword
        {
            get
            {
                var secure = new SecureString();
                foreach (char c in Password ?? string.Empty)
                    secure.AppendChar(c);
                secure.MakeReadOnly();
                return secure;
            }
        }

        /// <summary>Saves a copy under Target; false when there is no target.</summary>
        public bool Save()
        {
            if (string.IsNullOrEmpty(Target))
                return false;
            lock (Store)
                Store[Target] = new Credential(Username, Password, Target) { PersistanceType = PersistanceType, Type = Type };
            return true;
        }

        public bool Exists()
        {
            if (string.IsNullOrEmpty(Target))
                return false;
            lock (Store)
                return Store.ContainsKey(Target);
        }

        /// <summary>Fills this credential from the one saved under Target; false when none is saved.</summary>
        public bool Load()
        {
            Credential saved;
            lock (Store)
            {
                if (string.IsNullOrEmpty(Target) || !Store.TryGetValue(Target, out saved))
                    return false;
            }
            Username = saved.Username;
            Password = saved.Password;
            PersistanceType = saved.PersistanceType;
            Type = saved.Type;
            return true;
        }
    }
}
