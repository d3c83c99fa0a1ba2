namespace RalnoVan.Inssider.Office.Interfaces
{
    using RalnoVan.Inssider.Office.Models;

    /// <summary>
    /// Service that is given an alert group to work with.
    /// </summary>
    public interface IAlertService
    {
        /// <summary>
        /// Alert Group this alert service has been provided.
        /// </summary>
        AlertGroup ItsAlertGroup { get; set; }
    }
}
