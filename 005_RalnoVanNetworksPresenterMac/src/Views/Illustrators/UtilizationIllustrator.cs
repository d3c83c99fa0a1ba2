/*
 * Illustrator for a utilization line. The constructor builds a LinearDataIllustrator from the data
 * points and line color, and Draw passes the context and sizing object straight to it.
 */
using System.Collections.Generic;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.Infrastructure.Drawing;
using CoreGraphics;
using AppKit;

namespace RalnoVan.NetworksPresenter.Mac.Views.Illustrators
{
    public class UtilizationIllustrator : Illustrator
    {
        private readonly Illustrator _utilizationGraph;
        private const float MAX_VALUE = 100;
        private const float MIN_VALUE = 0;

        public UtilizationIllustrator (List<KeyValuePair<float, int>> utilizationData, Color lineColor, int drawPriority, IFontDictionaryProvider fontDictionaryProvider) : base (drawPriority, fontDictionaryProvider)
		{
			// Only the R, G and B components of lineColor reach the CGColor. drawPriority and the
			// font provider go to both this object and the inner illustrator.
			_utilizationGraph = new LinearDataIllustrator(utilizationData, new CGColor(lineColor.R, lineColor.G, lineColor.B), false, false, true, drawPriority, fontDictionaryProvider);
		}

        public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            _utilizationGraph.Draw(context, drawingSizeInitializer);
        }
    }
}
