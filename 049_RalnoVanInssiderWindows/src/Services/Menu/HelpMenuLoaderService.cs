/*
 * Gathers, through MEF field imports, the event aggregator, application information, menu service,
 * settings, user, onboarding view, token store and proxy configuration this menu loader works
 * with. It exports the class both as an IMenuLoaderService and under its own type, so it can be
 * requested either way.
 */
#region
using RalnoVan.Provisioning.Windows.Services;

using System;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Networking;
using RestSharp;
using System.ComponentModel.Composition;
using System.Windows;

using RalnoVan.Infrastructure.Events;

#endregion

namespace RalnoVan.Inssider.Windows.Services.Menu
{
  [Export(typeof(IMenuLoaderService))]
  [Export(typeof(HelpMenuLoaderService))]
  public partial class HelpMenuLoaderService : IMenuLoaderService
  {
    /// <summary>
    /// MEF fills these fields after the constructor runs, so they are still null inside it, and
    /// composition fails if a contract has no single export.
    /// </summary>
    [Import]
    private IEventAggregator _eventAggregator;

    [Import]
    private ApplicationInformationBase ItsApplicationInformationBase;

    [Import]
    protected IMenuService _menuService;

    [Import]
    internal IAppSettingsAccessor ItsSettingsAccessor;

    /// <summary>
    /// Lazy defers building the About view model until Value is first read.
    /// </summary>
    [Import]
    private Lazy<AboutWindowViewModel> ItsAboutWindowViewModel;

    [Import]
    private User ItsUser;

    [Import]
    private OnboardingViewer ItsOnboardingViewer;

    [Import]
    private ITokenRepository ItsTokenRepository;

    [Import]
    private IProxyConfigurationService _proxyConfigService;

    public int ItsTopLevelPreferredPosition
    { get; }
  }
}
