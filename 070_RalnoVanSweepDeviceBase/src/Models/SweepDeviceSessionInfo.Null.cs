using RalnoVan.Model.Interface;

namespace RalnoVan.SweepDeviceBase.Models
{
    public partial class SweepDeviceSessionInfo
    {
        /// <summary>
        /// Whether the session stands for no session: none at all, or the shared NULL session.
        /// </summary>
        public static bool IsNullOrDefault(ISessionInfo session)
        {
            return session == null || Equals(session, NULL);
        }
    }
}
