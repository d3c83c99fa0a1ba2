/*
 * Processor subclass holding string-keyed parameter values in a dictionary, beside a mutex object.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Leanalytics.Interface;
namespace RalnoVan.Leanalytics.Helper
{
    public class CurrentValueEventProcessor : AbstractEventProcessor
    {
        /// <summary>
        /// Not readonly, so the whole dictionary can be replaced after construction.
        /// </summary>
        Dictionary<string, object> _params;
        readonly Object _mutex;
    }
}
