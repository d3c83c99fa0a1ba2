using System.Collections.Generic;

namespace Chanalyzer.Infrastructure
{
    public partial interface IAppDataCollector
    {
        /// <summary>
        /// Named text values added to the usage report of the run; the bootstrapper reads them once,
        /// when the main form first becomes visible.
        /// </summary>
        Dictionary<string, string> AdditionalDataDictionary { get; }
    }
}
