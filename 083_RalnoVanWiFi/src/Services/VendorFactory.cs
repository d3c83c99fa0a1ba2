/*
 * MEF-exported vendor factory that holds a VendorGenerator it draws on.
 */
using System.ComponentModel.Composition;

namespace RalnoVan.WiFi.Services
{
	[Export]
	public partial class VendorFactory
	{
		private readonly VendorGenerator ItsVendorGenerator;
	}
}
