/*
 * Shared base for the drawing classes here. It keeps a draw priority and a font provider from
 * construction. On each Draw it copies the context, plot bounds, four margins, and axis ranges
 * with their pixels-per-unit scales from a DrawingSizeInitializer into protected fields.
 * Subclasses call base.Draw first, then map a value to the screen as margin plus (value minus
 * minimum) times pixels per unit.
 */
using CoreGraphics;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.Views.Illustrators;
using System;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    public class Illustrator : IDrawer
    {
        /// <summary>
        /// Null until the first Draw, so subclasses read it only after they have called base.Draw.
        /// </summary>
        protected ICGContext _context;
        protected CoreGraphics.CGColor _axisColor = new CoreGraphics.CGColor(0.8f, 0.8f, 0.8f);
        protected CoreGraphics.CGRect _bounds;
        protected nfloat _leftMargin;
        protected nfloat _topMargin;
        protected nfloat _rightMargin;
        protected nfloat _bottomMargin;
        protected nfloat _minHorizontalValue;
        protected nfloat _maxHorizontalValue;
        protected nfloat _pixelsPerPointHorizontal;
        protected nfloat _minVerticalValue;
        protected nfloat _maxVerticalValue;
        protected nfloat _pixelsPerPointVertical;

        protected IFontDictionaryProvider _fontDictionaryProvider;

        private int _drawPriority;
        public int ItsDrawPriority
        {
            get { return _drawPriority; }
            set { _drawPriority = value; }
        }

        public Illustrator(int drawPriority, IFontDictionaryProvider fontDictionaryProvider)
        {
            _fontDictionaryProvider = fontDictionaryProvider;
            ItsDrawPriority = drawPriority;
        }

        /// <summary>
        /// Overwrites every cached field on each call, so a resized view or a different context
        /// takes effect on the next draw.
        /// </summary>
        public virtual void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            _context = context;
            _bounds = drawingSizeInitializer.ItsBounds;
            _leftMargin = drawingSizeInitializer.ItsLeftMargin;
            _topMargin = drawingSizeInitializer.ItsTopMargin;
            _rightMargin = drawingSizeInitializer.ItsRightMargin;
            _bottomMargin = drawingSizeInitializer.ItsBottomMargin;
            _minHorizontalValue = drawingSizeInitializer.ItsMinHorizontalValue;
            _maxHorizontalValue = drawingSizeInitializer.ItsMaxHorizontalValue;
            _pixelsPerPointHorizontal = drawingSizeInitializer.ItsPixelsPerPointHorizontal;
            _minVerticalValue = drawingSizeInitializer.ItsMinVerticalValue;
            _maxVerticalValue = drawingSizeInitializer.ItsMaxVerticalValue;
            _pixelsPerPointVertical = drawingSizeInitializer.ItsPixelsPerPointVertical;
        }
    }
}
