/*
 * Contract exposing one alert group that callers can both read and replace.
 */
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Interfaces
{
    public interface IAlertService
    {
        AlertGroup ItsAlertGroup { get; set; }
    }
}
