/*
 * Processor subclass keeping its events in a list field that can only be assigned during
 * construction.
 */
using System.Collections.Generic;
namespace RalnoVan.Leanalytics.Helper
{
    public class CrashReportEventProcessor : AbstractEventProcessor
    {
        readonly IList<LeanalyticsEvent> _events;
    }
}
