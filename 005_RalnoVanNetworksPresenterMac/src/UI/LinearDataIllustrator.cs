/*
 * Draws one data series, given as (x, value) pairs such as seconds and RSSI, as a single polyline
 * or a filled shape. Draw refreshes the shared scale and stops if the series is empty. It then
 * converts the pairs to CGPoints through PointsOverTimeCreator, passing the fill flag. Finally it
 * builds one path and either fills or strokes it in the series color.
 */
using CoreGraphics;
using RalnoVan.NetworksPresenter.Mac.Services;
using System;
using System.Collections.Generic;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    public class LinearDataIllustrator : Illustrator
    {
        private List<KeyValuePair<float, int>> _lineData;

        private readonly CGColor _color;
        private readonly bool _dashedLineFlag;
        private readonly bool _selectedFlag;
        private readonly bool _fillFlag;

        private DrawingSizeInitializer _drawingSizeInitializer;

        /// <summary>
        /// The dash pattern repeats from phase 0: a 6-point dash, a 2-point gap, a 3-point dot and
        /// another 2-point gap.
        /// </summary>
        private const float _DASH_LENGTH = 6f;
        private const float _GAP_LENGTH = 2f;
        private const float _DOT_LENGTH = 3f;

        public LinearDataIllustrator(List<KeyValuePair<float, int>> lineData, CGColor color, bool dashedLineFlag, bool selectedFlag, bool fillFlag, int drawPriority, IFontDictionaryProvider fontDictionaryProvider) : base(drawPriority, fontDictionaryProvider)
        {
            _color = color;
            _lineData = lineData;
            _dashedLineFlag = dashedLineFlag;
            _selectedFlag = selectedFlag;
            _fillFlag = fillFlag;
        }

        public override void Draw(RalnoVan.NetworksPresenter.Mac.Services.ICGContext context, RalnoVan.NetworksPresenter.Mac.Services.DrawingSizeInitializer drawingSizeInitializer)
        {
            base.Draw(context, drawingSizeInitializer);

            // An empty series draws nothing, and no points are requested for it.
            if (IsLineDataEmpty())
                return;

            _drawingSizeInitializer = drawingSizeInitializer;
            var pointsCreator = new Services.PointsOverTimeCreator(_drawingSizeInitializer);
            var points = pointsCreator.CreateLinePointsOverTime(_lineData, _fillFlag);

            DrawLinePointsOverTime(points);
        }

        private void DrawLinePointsOverTime(CGPoint[] points)
        {
            var path = new CGPath();
            path.MoveToPoint(points[0]);
            path.AddLines(points);
            _context.AddPath(path);

            SetLineStyle();
            if (_fillFlag)
                _context.FillPath();
            else
                _context.StrokePath();
        }

        private bool IsLineDataEmpty()
        {
            return _lineData.Count == 0;
        }

        /// <summary>
        /// Both stroke and fill are set to the series color because DrawLinePointsOverTime may
        /// either fill or stroke. The width is 3 for the selected series and 1 otherwise.
        /// </summary>
        private void SetLineStyle()
        {
            if (_dashedLineFlag)
                _context.SetLineDash(0, new nfloat[] { _DASH_LENGTH, _GAP_LENGTH, _DOT_LENGTH, _GAP_LENGTH });

            if (_selectedFlag)
                _context.ItsLineWidth = 3;
            else
                _context.ItsLineWidth = 1;

            _context.ItsStrokeColor = _color;
            _context.ItsFillColor = _color;
        }
    }
}
