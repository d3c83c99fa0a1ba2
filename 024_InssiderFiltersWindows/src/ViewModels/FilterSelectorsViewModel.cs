/*
 * Exposes six bindable commands, one for each network field (SSID, MAC address, channel, signal,
 * security and PHY type), and each one passes a FilterQuery argument to the matching handler
 * inherited from BaseFilterSelectorsViewModel. The commands are created once in the constructor
 * and are read-only from outside, so views that bind to them always get the same instances.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Windows;

namespace Inssider.Filters.Windows.ViewModels
{
    /// <summary>
    /// With no contract given, MEF exports the class under its own concrete type, so importers must
    /// request FilterSelectorsViewModel itself rather than the base type.
    /// </summary>
    [Export]
    internal sealed class FilterSelectorsViewModel : BaseFilterSelectorsViewModel
    {
        /// <summary>
        /// Each filter command takes the typed query and hands it to the base's handler of its field.
        /// </summary>
        public FilterSelectorsViewModel()
        {
            ItsSsidFilterCommand = new RalnoVan.Inssider.DelegateCommand<FilterQuery>(SsidFilterCommandHandler);
            ItsMacAddressFilterCommand = new RalnoVan.Inssider.DelegateCommand<FilterQuery>(MacAddressFilterCommandHandler);
            ItsChannelFilterCommand = new RalnoVan.Inssider.DelegateCommand<FilterQuery>(ChannelFilterCommandHandler);
            ItsSignalFilterCommand = new RalnoVan.Inssider.DelegateCommand<FilterQuery>(SignalFilterCommandHandler);
            ItsSecurityFilterCommand = new RalnoVan.Inssider.DelegateCommand<FilterQuery>(SecurityFilterCommandHandler);
            ItsPhyTypeFilterCommand = new RalnoVan.Inssider.DelegateCommand<FilterQuery>(PhyTypeFilterCommandHandler);
        }

        #region Commands

        /// <summary>
        /// Each of these six properties stays null until the constructor assigns it, and its
        /// private setter keeps outside code from replacing it after that.
        /// </summary>
        public ICommand ItsSsidFilterCommand { get; private set; }
        public ICommand ItsMacAddressFilterCommand { get; private set; }
        public ICommand ItsChannelFilterCommand { get; private set; }
        public ICommand ItsSignalFilterCommand { get; private set; }
        public ICommand ItsSecurityFilterCommand { get; private set; }
        public ICommand ItsPhyTypeFilterCommand { get; private set; }

        private ICommand displayValidFilterIconAs;
        private ICommand displayInvalidFilterIconAs;
        private ICommand removeFilterValidationWarnings;
        private ICommand signalDB;
        private ICommand signalPercent;
        private ICommand clearFilters;
        #endregion

        private IValidator macValidator;
        /// <summary>
        /// A MAC address validator that outside code can get or set.
        /// </summary>
        public IValidator ItsMacAddressValidator { get; set; }
    }
}
