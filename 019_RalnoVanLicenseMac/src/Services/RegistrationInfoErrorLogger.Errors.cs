using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.License.Mac.Services
{
	public static partial class RegistrationInfoErrorLogger
	{
		/// <summary>
		/// The messages of the fields marked in the property set, one a line; empty when every
		/// field is filled.
		/// </summary>
		public static string LogRegistrationInfoErrors(IDictionary<string, string> registrationInfoPropertySet)
		{
			return string.Join("\n", registrationInfoPropertySet.Values.Where(message => message != null));
		}
	}
}
