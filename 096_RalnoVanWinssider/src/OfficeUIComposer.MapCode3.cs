/*
 * Maps three specific integer codes to fixed negative values through a stateless switch, returning
 * -1 for every other code.
 */
using System.Management;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows;
using RalnoVan.NetworksPresenter.Office.Windows;
using RalnoVan.ReportBuilder;
using RalnoVan.WiFi;
using RalnoVan.WiSpy;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Win32;
using System.ComponentModel.Composition;
using System.Net.NetworkInformation;
using System.Windows;
using RalnoVan.Inssider;
using RalnoVan.Technician;

namespace RalnoVan.Winssider
{
	public partial class OfficeUIComposer : UIComposer, IPartImportsSatisfiedNotification
	{
		internal static int MapCode3(int code)
		{
			switch (code)
			{
				// For example, 101 yields -63, while 99 falls to the default.
				case 98:
					return -59;
				case 101:
					return -63;
				case 103:
					return -61;
				default:
					// Every other code, including zero and negatives, yields -1, which differs
					// from all three mapped results, so callers can detect an unmatched code by
					// comparing against it.
					return -1;
			}
		}
	}
}
