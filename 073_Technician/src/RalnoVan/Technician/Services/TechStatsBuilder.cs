/*
 * Assembles the technician report from four base entries (test date, duration, app version and OS
 * version) merged with the output of every ITechInfoCollector that MEF imports. Build returns an
 * empty dictionary unless every collector can collect.
 */
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Technician.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.Technician.Services
{
  [Export(typeof(ITechStatsBuilder))]
  public class TechStatsBuilder : ITechStatsBuilder
  {
    private readonly ITechStatsTimeTracker mItsTechDataTimeTracker;
    private readonly string mItsAppVersion;
    private readonly string mItsOSVersion;

    [ImportMany]
    internal IEnumerable<ITechInfoCollector> InfoCollectors { get; set; }

    [ImportingConstructor]
    public TechStatsBuilder(IAppSettingsAccessor appSettingsAccessor, ITechStatsTimeTracker techStatsTimeTracker)
    {
      mItsTechDataTimeTracker = techStatsTimeTracker;
      // The timer starts when the builder is created, so the report's date and duration count from
      // construction; Start keeps the first start time on any later call.
      mItsTechDataTimeTracker.Start();

      mItsAppVersion = appSettingsAccessor.ReadDefaultSetting<string>(Technician.Services.DefaultSettings.AppVersion);
      mItsOSVersion = appSettingsAccessor.ReadDefaultSetting<string>(Technician.Services.DefaultSettings.OperatingSystemVersion);
    }

    public bool CanBuild()
    {
      // With no collectors imported, All returns true and Build reports only the base entries.
      return InfoCollectors.All(c => c.CanCollect());
    }

    public Dictionary<string, string> Build()
    {
      if (!CanBuild())
      {
        return new Dictionary<string, string>();
      }

      var baseDictionary = new Dictionary<string, string>
      {
        {TechMagicStrings.TEST_DATE_KEY, mItsTechDataTimeTracker.ItsStartTime.ToShortDateString()},
        {TechMagicStrings.TEST_DURATION_KEY, mItsTechDataTimeTracker.ToString()}
      };

      baseDictionary.Add(TechMagicStrings.APP_VERSION_KEY, mItsAppVersion);
      baseDictionary.Add(TechMagicStrings.OS_VERSION_KEY, mItsOSVersion);

      // Each step rebuilds a dictionary from the union of the current one and one collector's
      // output. A pair equal in both key and value appears once, but the same key with different
      // values makes ToDictionary throw.
      var collectedData = InfoCollectors.Select(collector => collector.Collect())
                                        .Aggregate(baseDictionary,
                                                   (dict, added) => dict.Union(added).ToDictionary(k => k.Key,
                                                                                                   v => v.Value));
      return collectedData;
    }

  }
}
