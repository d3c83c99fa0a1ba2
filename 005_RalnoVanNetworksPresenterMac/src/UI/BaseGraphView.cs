/*
 * Base NSView for graph views that, however it is constructed, starts with default plot margins
 * (left 35, bottom 25, right and top 10) and a black background colour. The fields are protected
 * so derived views can read and change them.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    public class BaseGraphView : NSView
    {
        #region Fields
        protected float _rightMargin;
        protected float _leftMargin;
        protected float _topMargin;
        protected float _bottomMargin;
        protected CGColor _backgroundColor;
        #endregion

        #region Initialization

        public BaseGraphView(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public BaseGraphView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Both constructors call this, so a view created from a handle and one unarchived from a
        /// nib get the same defaults.
        /// </summary>
        private void Initialize()
        {
            _rightMargin = 10;
            _leftMargin = 35;
            _topMargin = 10;
            _bottomMargin = 25;
            _backgroundColor = new CGColor(0, 0, 0);
        }
        #endregion
    }
}
