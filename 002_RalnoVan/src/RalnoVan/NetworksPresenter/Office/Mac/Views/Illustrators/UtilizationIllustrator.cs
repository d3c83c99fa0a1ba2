/*
 * Draws a utilization series by handing its points and line color to an inner
 * LinearDataIllustrator and delegating every Draw call to it. The line color is rebuilt as a
 * CGColor from the R, G and B components of the given Color, and the draw priority and font
 * provider are passed to both this illustrator and the inner one.
 */
using System.Collections.Generic;
using CoreGraphics;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.UI;

namespace RalnoVan.NetworksPresenter.Office.Mac.Views.Illustrators
{
	public class UtilizationIllustrator : Illustrator
	{
		private readonly Illustrator itsUtilizationGraphIllustrator;
		private const float upperBound = 100f;
		private const float lowerBound = 0f;

		public UtilizationIllustrator(List<KeyValuePair<float, int>> utilizationData, Color lineColor, int drawPriority, IFontDictionaryProvider fontDictionaryProvider)
			: base(drawPriority, fontDictionaryProvider)
		{
			itsUtilizationGraphIllustrator = new LinearDataIllustrator(utilizationData, new CGColor(lineColor.R, lineColor.G, lineColor.B), false, false, true, drawPriority, fontDictionaryProvider);
		}

		public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
		{
			itsUtilizationGraphIllustrator.Draw (context, drawingSizeInitializer);
		}
	}
}
