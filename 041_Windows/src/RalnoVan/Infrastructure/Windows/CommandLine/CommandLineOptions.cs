/*
 * Holds the startup switches that the CommandLine library fills from the arguments. Each property
 * maps to one long option name and keeps its Default when that option is not given.
 */
using System;

using CommandLine;

namespace RalnoVan.Infrastructure.Windows.CommandLine
{
	public class CommandLineOptions
	{
		[Option("enableLogging", Default = false)]
      public bool ItsEnableLoggingFlag { get; set; }
		[Option("crash", Default = false)]
		public bool ItsCrashFlag { get; set; }
		[Option("lang", Default = null)]
		public String ItsLanguage { get; set; }
		[Option("updateUrl", Default = null)]
		public String ItsUpdateUrl { get; set; }
		[Option("betaUrl", Default = null)]
		public String ItsBetaUrl { get; set; }

		[Option("deactivate", Default = false)]
		public bool ItsDeactivateFlag { get; set; }

		/// <summary>
		/// Stays 30 unless genuineCheckDays is passed. The next two options fall back to 90 and 60
		/// the same way.
		/// </summary>
		[Option("genuineCheckDays", Default = 30)]
		public int ItsGenuineCheckDays { get; set; }

		[Option("genuineGraceDays", Default = 90)]
		public int ItsGenuineGraceDays { get; set; }

		[Option("metaCareGraceDays", Default = 60)]
		public int ItsMetaCareGraceDays { get; set; }

		/// <summary>
		/// Defaults to 0, so no hour adjustment applies unless the option is given.
		/// </summary>
		[Option("enterpriseTimeAdjustInHours", Default = 0)]
		public int ItsEnterpriseExpirationTimeAdjustInHours { get; set; }
	}
}
