/*
 * Draws one shape for each radio rather than for each access point. Each row flagged for the graph
 * whose data group is a RadioGroup becomes a DrawableRadio in the row's color. Visibility is
 * judged from the row's first access point alone, and rows with no access points are skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using RalnoVan.Chrome.Helper;
using RalnoVan.Helper;
using RalnoVan.Interface;
using RalnoVan.Properties;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Drawing
{
    public class RadioDrawer : NetworksDrawer
    {
        public RadioDrawer(Font font, 
            ICanvasPixelsCalculator canvasPixelsCalculator, 
            IDecoratedWiFiDataProvider decoratedWiFiDataProvider)
            : base(font, canvasPixelsCalculator, decoratedWiFiDataProvider)
        {}

        public override void DrawNetworks(IViewContext viewContext, IEnumerable<IWifiTableRow> wifiTableData)
        {
            if (wifiTableData == null) return;

            try
            {
                foreach (var dataGroupRow in wifiTableData.Where(a => a.ItsGraphFlag))
                {
                    var firstAccessPoint = dataGroupRow.ItsGroupApList.FirstOrDefault();
                    if (firstAccessPoint == null || !_canvasPixelsCalculator.BssidIsFullyInView(firstAccessPoint))
                        continue;

                    var radioGroup = dataGroupRow.ItsNetworkDataGroup as RadioGroup;
                    if (radioGroup == null) continue;
                    var drawableRadio = new DrawableRadio(radioGroup, GetRowColor(dataGroupRow));
                    DrawArchForBssidStyle(viewContext, drawableRadio);
                }
            }
            catch (InvalidOperationException e)
            {
                // Stops the remaining rows and only traces the message as a warning.
                Trace.TraceWarning(e.Message);
            }
        }

        /// <summary>
        /// Uses the row color as it is, with no decorated-radio lookup.
        /// </summary>
        private static Color GetRowColor(IWifiTableRow radioRow)
        {
            return ColorHelper.ToSystemDrawingColor(radioRow.ItsColor); 
        }
    }
}
