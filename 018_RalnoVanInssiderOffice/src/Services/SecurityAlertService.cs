/*
 * Security alert service exported under its own type. It builds on BaseAlertService and keeps a
 * localizer, two Alert fields, _itsUnsecuredAlert and _itsWepAlert, and two learn-more link
 * constants, one named for each alert.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Office.Models;
using RalnoVan.Inssider.Office.Properties;
using RalnoVan.WiFi.Interfaces;
using System.ComponentModel.Composition;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.Inssider.Office.Services
{
    [Export(typeof(SecurityAlertService))]
    public class SecurityAlertService : BaseAlertService
    {
        private readonly ILocalizer _localizer;
        private const string NoSecurityLearnMoreUrl = "https://links.example/learn-more-no-security";
        private const string WepLearnMoreUrl = "https://links.example/learn-more-wep";
        private Alert _itsUnsecuredAlert;
        private Alert _itsWepAlert;
    }
}
