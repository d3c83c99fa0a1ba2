/*
 * Declares a partial-interface method returning a string-to-string dictionary.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Chanalyzer.Infrastructure
{
    public partial interface IAppDataCollector
    {
        /// <summary>
        /// Dictionary keys are unique, so each key maps to one value.
        /// </summary>
        Dictionary<string, string> CollectAppCloseData();
    }
}
