using System;
using AppKit;
using System.Linq;
using Foundation;

namespace Inssider.Filters.Mac.Controllers
{
	/// <summary>
	/// Lays out its subviews left to right, each one as tall as the stack view and as wide as its
	/// frame was when it was added.
	/// </summary>
	[Register("StackView")]
	public class StackView : NSView
	{

		NSLayoutConstraint heightConstraint;
		bool fromTop;

		#region Constructors
		public StackView(IntPtr handle) : base(handle)
		{
			Initialize();
		}

		public StackView() : base()
		{
			Initialize();
		}

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public StackView(NSCoder coder) : base(coder)
		{
			Initialize();
		}


		private void Initialize()
		{
			fromTop = true;
			// Turned off because the stack view's own size is set by the constraints added in
			// AddSubview.
			TranslatesAutoresizingMaskIntoConstraints = false;
		}
		#endregion

		public override void AddSubview(NSView inView)
		{
			base.AddSubview(inView);

			NSLayoutAttribute width = NSLayoutAttribute.Width;
			NSLayoutAttribute height = NSLayoutAttribute.Height;
			NSLayoutAttribute left = NSLayoutAttribute.Left;
			NSLayoutAttribute right = NSLayoutAttribute.Right;

			//fix the subview's width to its current frame width and match our height
			if (fromTop)
			{
				inView.TranslatesAutoresizingMaskIntoConstraints = false;

				// The width is fixed from the frame at add time, so a subview must already be
				// sized before it is added.
				AddConstraint(NSLayoutConstraint.Create(inView, width, NSLayoutRelation.Equal, null, NSLayoutAttribute.NoAttribute, 0, inView.Frame.Size.Width));

				AddConstraint(NSLayoutConstraint.Create(inView, height, NSLayoutRelation.Equal, this, height, 1, 0f));
			}

			//Hook up the left constraint
			if (Subviews.Count() == 1)
			{
				//if it's the first subview, pin the left of the new subview to the left of ourselves
				AddConstraint(NSLayoutConstraint.Create(inView, left, NSLayoutRelation.Equal, this, left, 1f, 0f));
			}
			else
			{
				//otherwise, pin the left of the new subview to the right of the last one
				NSView lastSubview = Subviews[Subviews.Count() - 2];
				AddConstraint(NSLayoutConstraint.Create(inView, left, NSLayoutRelation.Equal, lastSubview, right, 1f, 0f));
			}


			//Hook up the right constraint
			if (heightConstraint != null)
			{
				// Only the newest subview may define the right edge; a stale pin to an earlier
				// subview would conflict with the new one.
				RemoveConstraint(heightConstraint);
				heightConstraint = null;
			}

			//Pin our right edge to the right edge of the new subview
			heightConstraint = NSLayoutConstraint.Create(this, right, NSLayoutRelation.Equal, inView, right, 1f, 0f);
			// At priority 5 the right-edge pin gives way to any other constraint instead of
			// raising a layout conflict.
			heightConstraint.Priority = 5; //Don't strongly care about this constraint, but don't want a warning in the console
			AddConstraint(heightConstraint);
		}   
	}
}
