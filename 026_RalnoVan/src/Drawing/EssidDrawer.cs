/*
 * Draws one shape for each access point rather than for each row. For each table row flagged for
 * the graph, every access point that the canvas calculator reports as fully in view is wrapped in
 * a DrawableAp and passed to the base class's arch-and-label routine. An InvalidOperationException
 * raised anywhere in the loop ends the whole pass and is written to the trace as a warning. Shapes
 * already drawn stay in place.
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
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Drawing
{
    public class EssidDrawer : NetworksDrawer
    {
        public EssidDrawer(Font font,
            ICanvasPixelsCalculator canvasPixelsCalculator,
            IDecoratedWiFiDataProvider decoratedWiFiDataProvider)
            : base(font, canvasPixelsCalculator, decoratedWiFiDataProvider)
        {
        }

        public override void DrawNetworks(IViewContext viewContext, IEnumerable<IWifiTableRow> wifiTableData)
        {
            if (wifiTableData == null) return;

            try
            {
                foreach (IWifiTableRow dataGroupRow in wifiTableData.Where(a=> a.ItsGraphFlag))
                {
                    foreach (var accessPoint in dataGroupRow.ItsGroupApList.Where(BssidIsFullyInView))
                    {
                        DrawArchForBssidStyle(viewContext,
                                              new DrawableAp(accessPoint, GetRowColor(dataGroupRow, accessPoint)));
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                Trace.TraceWarning(e.Message);
            }
        }

        /// <summary>
        /// Prefers the color of the decorated radio the provider finds for the access point. When
        /// none is found, falls back to the row's own color.
        /// </summary>
        private Color GetRowColor(IWifiTableRow radioRow, IAccessPoint accessPoint)
        {
            var radio = _decoratedWiFiDataProvider.TryGetDecoratedRadioForAp(accessPoint);
            return (radio != null) ? ColorHelper.ToSystemDrawingColor(radio.ItsColor) : ColorHelper.ToSystemDrawingColor(radioRow.ItsColor);
        }

        private bool BssidIsFullyInView(IAccessPoint accessPoint)
        {
            return _canvasPixelsCalculator.BssidIsFullyInView(accessPoint);
        }
    }
}
