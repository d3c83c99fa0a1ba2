/*
 * Appends optional build information plus a newline to a log StringBuilder.
 */
using System.ComponentModel.Composition;
using System.Text;

namespace RalnoVan.License.Mac.Services
{
	[Export]
	public static partial class RegistrationInfoErrorLogger
	{
		private static void AppendBuildInformationToLog(string buildInformation, StringBuilder logContent)
		{
			// Null adds nothing, not even the newline.
			if (buildInformation == null)
			{
				return;
			}
			logContent.Append(buildInformation);
			logContent.Append("\n");
		}
	}
}
