using RalnoVan.Model.Interface;

namespace RalnoVan.SweepDeviceBase.Models
{
    public partial class SweepDeviceDataModel
    {
        /// <summary>
        /// Writes the session's values (notes, sweep count, duration...) to the store and announces
        /// the session map again.
        /// </summary>
        public void UpdateSessionValues(ISessionInfo session)
        {
            ItsDataStore.UpdateSession(session);
            PublishNewSessionMap();
        }
    }
}
