using System.Windows;
using System.Windows.Controls;
using RalnoVan.Inssider.Services;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Winssider.Services;
using System.Windows.Automation;

namespace RalnoVan.Winssider.Views
{
    public partial class SendFeedbackWindow
    {
    }
}
