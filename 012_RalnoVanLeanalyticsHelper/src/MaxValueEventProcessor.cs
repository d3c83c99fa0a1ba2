/*
 * Processor subclass whose only value is the double _max, kept next to a mutex object.
 */
using System;
using RalnoVan.Leanalytics.Interface;
namespace RalnoVan.Leanalytics.Helper
{
    public class MaxValueEventProcessor : AbstractEventProcessor
    {
        readonly Object _mutex;
        private double _max;
    }
}
