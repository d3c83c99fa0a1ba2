/*
 * Processor subclass whose state is a double sum, an int count and two more doubles, next to a
 * mutex object.
 */
using System;
using RalnoVan.Leanalytics.Interface;
namespace RalnoVan.Leanalytics.Helper
{
    public class BasicStatsEventProcessor : AbstractEventProcessor
    {
        readonly Object _mutex;
        private double _sum;
        private int _n;
        private double _q2;
        private double _q1;
    }
}
