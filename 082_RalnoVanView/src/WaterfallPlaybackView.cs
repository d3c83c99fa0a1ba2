using System;
using System.Windows.Forms;
using System.Drawing;

using RalnoVan.Diagnostics;
using RalnoVan.Settings;

namespace RalnoVan.View
{
	/// <summary>
	/// The WaterfallPlaybackView class subclasses the WaterfallView class
	/// to support drawing the head and tail lines to the screen.
	/// </summary>
	public class WaterfallPlaybackView : WaterfallView
	{
		/// <summary>
		/// Create a new WaterfallPlaybackView instance.
		/// </summary>
		public WaterfallPlaybackView () : base()
		{ }

		#region public properties

        /// <summary>
        /// Get or set the object to be used inside this WaterfallPlaybackView
        /// object to draw information about the colors associated with percent of density.
        /// </summary>
        public DensityPopupView ItsDensityPopupView
        {
            private get { return itsDensityPopupView; }
            set { itsDensityPopupView = value; }
        }

		/// <summary>
		/// Get or set the head position of the playback view.
		/// </summary>
		public float ItsHeadPosition
		{
			get { return itsHeadPosition; }

			set
			{
				itsHeadPosition = value;

				// Clamped to the view rectangle so the head line, overlay and grip never draw
				// outside the graph; the check uses the incoming value, so a value above Bottom
				// ends at Bottom.
				if ( value < ItsViewContext.ItsRectangle.Top )
				{
					itsHeadPosition = ItsViewContext.ItsRectangle.Top;
				}

				if ( value > ItsViewContext.ItsRectangle.Bottom )
				{
					itsHeadPosition = ItsViewContext.ItsRectangle.Bottom;
				}
			}
		}

        /// <summary>
        /// Get a value indicating whether or not WaterfallPlaybackView instances
        /// need to account for scrunch mode settings in the current display settings.
        /// </summary>
        protected override bool ItsScrunchDataFlag
        {
            // Always false, so this view ignores scrunch mode whatever the display settings say.
            get { return false; }
        }

        /// <summary>
        /// Get or set the state color of the playback view.
        /// </summary>
        public System.Drawing.Color ItsStateColor
        {
            private get { return itsStateColor; }
            set { itsStateColor = value; }
        }

		/// <summary>
		/// Get or set the tail position of the playback view.
		/// </summary>
		public float ItsTailPosition
		{
			get { return itsTailPosition; }

			set
			{
				itsTailPosition = value;

				// Same clamping as the head: with Top 20 and Bottom 400, a value of 450 is stored
				// as 400 and -5 as 20.
				if ( value < ItsViewContext.ItsRectangle.Top )
				{
					itsTailPosition = ItsViewContext.ItsRectangle.Top;
				}

				if ( value > ItsViewContext.ItsRectangle.Bottom )
				{
					itsTailPosition = ItsViewContext.ItsRectangle.Bottom;
				}
			}
		}

        /// <summary>
        /// Get the rectangle that this WaterfallPlaybackView instance must render to.
        /// </summary>
        public System.Drawing.Rectangle ItsViewRectangle
        {
            get { return ItsViewContext.ItsRectangle; }
        }

        /// <summary>
        /// Get or set a value indicating whether or not the density popup window
        /// should be visible in this WaterfallPlaybackView instance.
        /// </summary>
        public bool PopupVisible
        {
            get { return itsPopupVisible; }
            set { itsPopupVisible = value; }
        }

		#endregion

		#region public methods

		/// <summary>
		/// Determine if the parameter point is positioned above a view in a graph.
		/// 
		/// Return true if the parameter point is inside the rectangle of a view.
		/// Return false otherwise.
		/// </summary>
		public bool PointIsOverGraph ( System.Drawing.Point point )
		{
			// Vertical bounds are widened by 3 pixels on each side so a marker sitting on the top
			// or bottom edge still counts as over the graph.
			if( point.X > ItsViewContext.ItsRectangle.Left && point.X < ItsViewContext.ItsRectangle.Right &&
				point.Y > ItsViewContext.ItsRectangle.Top - 3 && point.Y < ItsViewContext.ItsRectangle.Bottom + 3 )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determine if the parameter point is positioned above the head.
		/// 
		/// Return true if the parameter point is inside the head.
		/// Return false otherwise.
		/// </summary>
		public bool PointIsOverHead ( System.Drawing.Point point )
		{
			// Hit band runs from 3 pixels above to 10 pixels below the line, giving room for the
			// grip image drawn around it; head at 100 accepts Y from 97 to 110.
			if( point.Y >= ItsHeadPosition - 3 && point.Y <= ItsHeadPosition + 10 &&
				point.X > ItsViewContext.ItsRectangle.Left && point.X < ItsViewContext.ItsRectangle.Right )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Determine if the parameter point is positioned above the moveable (inner) tail.
		/// 
		/// Return true if the parameter point is inside the moveable tail.
		/// Return false otherwise.
		/// </summary>
		public bool PointIsOverMoveableTail ( System.Drawing.Point point )
		{
			// Redundant with the setter's clamp, but keeps the hit test bounded to Bottom if the
			// rectangle shrinks after the tail was set.
			float y = (ItsTailPosition > ItsViewContext.ItsRectangle.Bottom) ? ItsViewContext.ItsRectangle.Bottom : ItsTailPosition;
			return ( ( point.Y >= y - 3 ) && ( point.Y <= y + 10 ) &&
					 ( point.X > ItsViewContext.ItsRectangle.Left ) && ( point.X < ItsViewContext.ItsRectangle.Right ) );
		}

		/// <summary>
		/// Determine if the parameter point is positioned over the moveable time frame.
		/// 
		/// Return true if the parameter point is between the head and the moveable tail.
		/// Return false otherwise.
		/// </summary>
		public bool PointIsOverMoveableTimeFrame ( System.Drawing.Point point )
		{
			float y = ItsTailPosition;

			if ( y > ItsViewContext.ItsRectangle.Bottom )
			{
				y = ItsViewContext.ItsRectangle.Bottom;
			}

			// Excludes both grip bands (3 above the tail, 10 below the head) so a press is classed
			// as a frame drag only when it is not a head or tail grab; with head 100 and tail 200,
			// Y must be between 110 and 197.
			if( point.Y < y - 3.0f && point.Y > ItsHeadPosition + 10.0f &&
				point.X > ItsViewContext.ItsRectangle.Left && point.X < ItsViewContext.ItsRectangle.Right )
			{
				return true;
			}

			return false;
		}

		/// <summary>
        /// Reset the mouse event args.
		/// </summary>
        public new void ResetMouseEventArgs ()
		{
            // Exposes the inherited protected reset to the owning control through a public member
            // hiding the base one.
            base.ResetMouseEventArgs();
        }

		/// <summary>
		/// Draw the concerned views of the WaterfallPlaybackView instance to the parameter rectangle.
		/// </summary>
		protected override void Draw ( ViewContext context )
		{
			try
			{
                base.Draw( context );

				// Markers are skipped in the designer, where the head and tail positions and the
				// grip resource may not be usable.
				if( !ControlUtilities.IsDesignerHosted( this ) )
				{
					DrawHeadAndTail( context );
				}

                // The legend is drawn last so it sits over both the waterfall and the marker
                // overlays.
                if( this.PopupVisible && this.ItsDensityPopupView != null )
                {
                    this.ItsDensityPopupView.Draw( context.ItsGraphics, context.ItsRectangle );
                }
			}
			catch ( System.ArgumentException )
			{ }
		}

        /// <summary>
        /// Empty implementation.
        /// </summary>
        protected override void ReRenderGraph( ViewContext context )
        {
        }

        #endregion

		#region private methods

        private void DrawMoveableTail( ViewContext context )
        {
            // Create pen.
            using ( Pen blackPen = new Pen( itsStateColor, 2 ) )
            using ( SolidBrush graphBrush = new SolidBrush( context.ItsColorScheme.PlaybackOverlayColor ) )
            {
                // Shades everything from the tail down to the bottom, marking data outside the
                // selected window; height is zero when the tail sits at Bottom.
                context.ItsGraphics.FillRectangle( graphBrush, context.ItsRectangle.Left, ItsTailPosition,
                    context.ItsRectangle.Width, context.ItsRectangle.Bottom - ItsTailPosition );

                // Draw line.
                context.ItsGraphics.DrawLine( blackPen, context.ItsRectangle.Left, ItsTailPosition, context.ItsRectangle.Right, ItsTailPosition );

                // Get image.
                System.Drawing.Image image = Resources.LongGripOn;
                // Grip is centred horizontally and vertically on the tail line; a 40x10 image in a
                // 229-wide view starts 94 pixels from Left and 5 above the line.
                context.ItsGraphics.DrawImageUnscaled(
                    image,
                    context.ItsRectangle.Left + ( context.ItsRectangle.Width - image.Width ) / 2,
                    (int)( ItsTailPosition - ( image.Height / 2.0 ) )
                    );
            } 
        }

        /// <summary>
        /// Draw the head and tail onto the graph.
        /// </summary>
        private void DrawHeadAndTail ( ViewContext context )
		{
            // Head is drawn before the tail, so where they overlap the tail's overlay and grip
            // appear on top.
            DrawHead( context );
            DrawMoveableTail( context );
        }

        /// <summary>
        /// Draw the head graphically onto the spectrum analyzer, including the grip.
        /// </summary>
        private void DrawHead( ViewContext context )
        {
            // Create pen.
            using ( Pen blackPen = new Pen( itsStateColor, 2 ) )
            using ( SolidBrush graphBrush = new SolidBrush( context.ItsColorScheme.PlaybackOverlayColor ) )
            {
                // Shades from Top down to the head; height is zero when the head sits at Top.
                context.ItsGraphics.FillRectangle( graphBrush,
                    context.ItsRectangle.Left, context.ItsRectangle.Top,
                    context.ItsRectangle.Width, this.ItsHeadPosition - context.ItsRectangle.Top );

                // Draw line.
                context.ItsGraphics.DrawLine( blackPen, context.ItsRectangle.Left, ItsHeadPosition, context.ItsRectangle.Right, ItsHeadPosition );

                // Get image.
                System.Drawing.Image image = Resources.LongGripOn;
                context.ItsGraphics.DrawImageUnscaled(image,
                    context.ItsRectangle.Left + (context.ItsRectangle.Width - image.Width) / 2,
                    (int)(ItsHeadPosition - (image.Height / 2.0)));
            }
        }

		#endregion

		#region private fields

		private float itsHeadPosition;
		private float itsTailPosition;
		private DensityPopupView itsDensityPopupView;
		private System.Drawing.Color itsStateColor;
		private bool itsPopupVisible;

		#endregion
    }
}
