using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Model.Interface;

namespace RalnoVan.Local.SweepDevice.Services
{
    /// <summary>
    /// Where the sweep device classes find the program's event aggregator and settings; the
    /// program's start (or a test) sets both before it creates them.
    /// </summary>
    public class ApplicationController
    {
        public static ApplicationController ItsInstance { get; } = new ApplicationController();

        public IStickyEventAggregator ItsEventAggregator { get; set; }

        public IAppSettingsAccessor ItsAppSettingsAccessor { get; set; }
    }
}
