/*
 * Builds a proxy settings string from the system proxy and the user's entries and publishes it on
 * ProxySettingsAvailableEvent. The constructor pre-fills host and port from the system proxy for a
 * resolved URI and publishes once straight away. The save command publishes again with whatever
 * the user has since edited. When no host is set, an empty string is published.
 */
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Windows;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.ViewModels.Commands;
using RalnoVan.License.Windows.Properties;
using RalnoVan.LicenseModule.Helpers;

namespace RalnoVan.License.Windows.ViewModels;

[Export]
public class ProxySettingsWindowViewModel : NotificationObject
{
	private IEventAggregator _eventAggregator;

	private string _http;

	private string _port;

	private string _password;

	private ICommand _saveCommand;

	private string _userName;

	private string _formattedProxySettings;

	public ICommand ItsSaveCommand
	{
		get
		{
			return _saveCommand;
		}
		set
		{
			_saveCommand = value;
		}
	}

	public string ItsHttp
	{
		get
		{
			return _http;
		}
		set
		{
			_http = value;
			RaisePropertyChanged(() => ItsHttp);
		}
	}

	public string ItsPort
	{
		get
		{
			return _port;
		}
		set
		{
			_port = value;
			RaisePropertyChanged(() => ItsPort);
		}
	}

	/// <summary>
	/// Unlike the other fields, setting this raises no change notification.
	/// </summary>
	public string ItsUserName
	{
		get
		{
			return _userName;
		}
		set
		{
			_userName = value;
		}
	}

	public string ItsPassword
	{
		get
		{
			return _password;
		}
		set
		{
			_password = value;
			RaisePropertyChanged(() => ItsPassword);
		}
	}

	public string ItsFormattedProxySettings
	{
		get
		{
			return _formattedProxySettings;
		}
		set
		{
			_formattedProxySettings = value;
		}
	}

	[ImportingConstructor]
	public ProxySettingsWindowViewModel(IEventAggregator eventAggregator)
	{
		_eventAggregator = eventAggregator;
		SetDefaults();
	}

	private void SetDefaults()
	{
		ItsSaveCommand = new DelegateCommand(ExecuteSaveCommand);
		PopulateProxyFields();
		PublishFormattedProxySettings();
	}

	private void PopulateProxyFields()
	{
		// GetProxy returns the destination URI itself when no proxy applies. Equality therefore
		// means direct access, and host and port stay unset.
		IWebProxy systemProxy = WebRequest.GetSystemWebProxy();
		Uri uri = new Uri(StringResolver.LookupString(36859));
		Uri proxy = systemProxy.GetProxy(uri);
		if (!(uri == proxy))
		{
			ItsHttp = proxy.Host;
			int port = proxy.Port;
			// The port is formatted with the resource culture.
			ItsPort = port.ToString(Properties.Resources.Culture);
		}
	}

	private void ExecuteSaveCommand()
	{
		PublishFormattedProxySettings();
	}

	internal void PublishFormattedProxySettings()
	{
		string text = string.Empty;
		// A null or whitespace-only host means no proxy, and the text stays empty.
		if (ItsHttp != null && ItsHttp.Trim() != string.Empty)
		{
			string credentials = string.Empty;
			string itsUserName = ItsUserName;
			string itsPassword = ItsPassword;
			// Credentials are added only when both the user name and the password are non-blank.
			if (itsUserName != null && itsUserName.Trim() != string.Empty && itsPassword != null && itsPassword.Trim() != string.Empty)
			{
				credentials = string.Format(StringResolver.LookupString(36334), ItsUserName, ItsPassword);
			}
			string text2 = string.Format(StringResolver.LookupString(36334), ItsHttp, ItsPort);
			// With credentials present, a further format wraps the credentials and the host part
			// together; otherwise the host part alone is used.
			text = ((credentials == null || credentials.Trim() == string.Empty) ? text2 : string.Format(StringResolver.LookupString(36326), credentials, text2));
		}
		// The string is published even when empty, so subscribers also receive the no-proxy case.
		_eventAggregator.GetEvent<ProxySettingsAvailableEvent>().Publish(text);
	}
}
