namespace RalnoVan.Technician.Interfaces
{
    /// <summary>
    /// Keeps the customer id a technician entered.
    /// </summary>
    public interface ICustomerIDProvider
    {
        void UpdateID(string newID);

        string GetID();
    }
}
