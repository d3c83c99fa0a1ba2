/*
 * Runs a license deactivation dialog in which typed confirmation text gates a destructive reset.
 * Setting ItsUserDeactivateConfirmation calls ValidateConfirmation, which compares the text with a
 * resolved resource string and sets ItsAllowDeactivationFlag. Deactivate, bound to the continue
 * command, checks that flag and then deletes two registry entries, clears the license service,
 * marks completion and publishes UserDeactivatedLicenseEvent. Reset readies the same instance for
 * another showing by clearing the completion flag and the typed text.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.ViewModels.Commands;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using IRegistryIO = RalnoVan.Infrastructure.Interfaces.IRegistryIO;

namespace RalnoVan.License.Windows.ViewModels;

[Export]
public partial class DeactivationWindowViewModel : NotificationObject
{
	private readonly IEventAggregator _eventAggregator;

	private readonly ILicenseService _licenseService;

	private readonly IRegistryIO _registryIO;

	private readonly string _enterpriseKeyRegistryPath;

	private readonly string _storedLicenseRegistryPath;

	private bool _deactivationCompletedFlag;

	private string _userDeactivateConfirmation;

	private bool _isContinueButtonEnabled;

	protected bool? _isRunningAsAdministratorFlag;

	private bool _allowDeactivation;

	private ApplicationRegistrationInfo _itsApplicationRegistrationInfo;

	private ICommand _itsContinueCommand;

	public ApplicationRegistrationInfo ItsApplicationRegistrationInfo
	{
		get
		{
			return _itsApplicationRegistrationInfo;
		}
		set
		{
			_itsApplicationRegistrationInfo = value;
		}
	}

	public ICommand ItsContinueCommand
	{
		get
		{
			return _itsContinueCommand;
		}
		set
		{
			_itsContinueCommand = value;
		}
	}

	public bool ItsContinueButtonEnabledFlag
	{
		get
		{
			return _isContinueButtonEnabled;
		}
		set
		{
			_isContinueButtonEnabled = value;
			// Unlike the other flag setters, this one raises the change notification on every
			// assignment, even when the value is unchanged.
			RaisePropertyChanged(() => ItsContinueButtonEnabledFlag);
		}
	}

	public string ItsUserDeactivateConfirmation
	{
		get
		{
			return _userDeactivateConfirmation;
		}
		set
		{
			// Only a changed value is stored and validated, so assigning the same text again does
			// not re-run ValidateConfirmation.
			if (!(value == _userDeactivateConfirmation))
			{
				_userDeactivateConfirmation = value;
				ValidateConfirmation(value);
			}
		}
	}

	public bool ItsDeactivationCompletedFlag
	{
		get
		{
			return _deactivationCompletedFlag;
		}
		set
		{
			if (!(value == _deactivationCompletedFlag))
			{
				_deactivationCompletedFlag = value;
				RaisePropertyChanged(() => ItsDeactivationCompletedFlag);
			}
		}
	}

	public bool ItsAllowDeactivationFlag
	{
		get
		{
			return _allowDeactivation;
		}
		set
		{
			if (!(value == _allowDeactivation))
			{
				_allowDeactivation = value;
				RaisePropertyChanged(() => ItsAllowDeactivationFlag);
			}
		}
	}

	/// <summary>
	/// The two registry paths arrive as named imports. The command and the event subscription are
	/// set up here, so the continue command is bound before any view uses the instance.
	/// </summary>
	[ImportingConstructor]
	public DeactivationWindowViewModel(IEventAggregator eventAggregator, ILicenseService licenseService, IRegistryIO registryIO, [Import("ENTERPRISE_REGISTRY_PATH_KEY")] string enterpriseKeyRegistryPath, [Import("STORED_LICENSE_REGISTRY_PATH")] string storedLicenseRegistryPath)
	{
		_eventAggregator = eventAggregator;
		_licenseService = licenseService;
		_registryIO = registryIO;
		_enterpriseKeyRegistryPath = enterpriseKeyRegistryPath;
		_storedLicenseRegistryPath = storedLicenseRegistryPath;
		InitializeCommands();
		SubscribeToEvents();
	}

	private void SubscribeToEvents()
	{
		_eventAggregator.GetEvent<LicenseVerifiedEvent>().Subscribe(OnLicenseVerified);
	}

	/// <summary>
	/// Any failure to read the identity yields false rather than an error: a null identity, a
	/// SecurityException or an ArgumentException. Being virtual, a derived class can replace the
	/// check.
	/// </summary>
	protected virtual bool CheckIfRunningAsAdministrator()
	{
		try
		{
			WindowsIdentity current = WindowsIdentity.GetCurrent();
			WindowsPrincipal windowsPrincipal = ((current != null) ? new WindowsPrincipal(current) : null);
			return windowsPrincipal?.IsInRole(WindowsBuiltInRole.Administrator) ?? false;
		}
		catch (SecurityException)
		{
			return false;
		}
		catch (ArgumentException)
		{
			return false;
		}
	}

	private void InitializeCommands()
	{
		ItsContinueCommand = new DelegateCommand(Deactivate);
	}

	internal void Deactivate()
	{
		// Without a matching confirmation the command does nothing, so deletion never depends on
		// the button state alone.
		if (!ItsAllowDeactivationFlag)
		{
			return;
		}
		Console.WriteLine(StringResolver.LookupString(36614), ItsUserDeactivateConfirmation);
		_registryIO.DeleteRegistryEntry(_enterpriseKeyRegistryPath, RegistryType.LocalMachine);
		_registryIO.DeleteRegistryEntry(_storedLicenseRegistryPath, RegistryType.CurrentUser);
		_licenseService.Clear();
		// Completion is flagged before the event is published, so subscribers that read
		// ItsDeactivationCompletedFlag already see true.
		ItsDeactivationCompletedFlag = true;
		_eventAggregator.GetEvent<UserDeactivatedLicenseEvent>().Publish(EventArgs.Empty);
	}

	internal void ValidateConfirmation(string confirmation)
	{
		// The string == comparison is exact and case-sensitive, and a null confirmation gives
		// false.
		bool flag = confirmation == StringResolver.LookupString(36292);
		ItsAllowDeactivationFlag = flag;
	}

	public void Reset(ApplicationRegistrationInfo applicationRegistrationInfo)
	{
		ItsDeactivationCompletedFlag = false;
		ItsApplicationRegistrationInfo = applicationRegistrationInfo;
		// Going through the property setter re-validates the empty text and so turns
		// ItsAllowDeactivationFlag off. If the text is already empty, the setter skips validation
		// and the flag keeps its current value.
		ItsUserDeactivateConfirmation = string.Empty;
	}
}
