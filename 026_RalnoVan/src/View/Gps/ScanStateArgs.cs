/*
 * An event arguments type carrying no data beyond EventArgs.
 */
using System;

namespace RalnoVan.View.Gps
{
    public class ScanStateArgs: EventArgs
    {
        public ScanStateArgs()
        {
        }
    }
}
