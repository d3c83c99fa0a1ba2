/*
 * Holds the title, header, footer, info lines, link text and sweep device status that an About
 * window binds to, and is exported to MEF so the menu loader can import it lazily.
 */
#region

using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Models;
using RalnoVan.Provisioning.Models;

using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows.Bootup;

#endregion

namespace RalnoVan.Inssider.Windows.ViewModels
{
  /// <summary>
  /// With no contract type, the export is registered under this class itself, and by default MEF
  /// shares one instance among importers.
  /// </summary>
  [Export]
  public class AboutWindowViewModel : NotificationObject
  {
    private readonly ApplicationInformationBase _applicationInformation;
    protected readonly User _user;
    private readonly SweepDeviceStatusViewModel _sweepDeviceStatusViewModel;
    private List<string> _infoStrings;
    private string _title;
    private string _header;
    private string _footer;
    private string _companyUrl;

    /// <summary>
    /// Get-only, so it can be assigned only during construction.
    /// </summary>
    public SweepDeviceStatusViewModel ItsSweepDeviceStatusViewModel { get; }
    public string ItsTitle { get; set; }
    public List<string> ItsInfoStrings { get; set; }
    public string ItsHeader { get; set; }
    public string ItsFooter { get; set; }
    public string ItsCompanyUrl { get; set; }
  }
}
