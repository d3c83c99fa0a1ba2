/*
 * Holds the technician id, customer id and optional location for one session; the values are set
 * only in the constructor and cannot change afterwards.
 */
namespace RalnoVan.Technician.Models
{
    public class TechSessionInfo
    {
        public string ItsTechId { get; private set; }

        public string ItsCustomerId { get; private set; }

        public string ItsLocation { get; private set; }

        public TechSessionInfo(string techId, string customerId, string location = null)
        {
            ItsTechId = techId;
            ItsCustomerId = customerId;
            ItsLocation = location;
        }
    }
}
