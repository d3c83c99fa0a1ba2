// Stand-in for Xamarin.Mac's AppKit views and controls: plain objects that hold the values they are given; nothing is drawn or shown.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;

namespace AppKit
{
	public class NSResponder : NSObject
	{
		public NSResponder() { }
		public NSResponder(IntPtr handle) : base(handle) { }
		public NSResponder(NSCoder coder) : base(coder) { }
		public virtual bool BecomeFirstResponder() { return true; }
	}

	public enum NSLayoutAttribute { NoAttribute = 0, Left = 1, Right = 2, Top = 3, Bottom = 4, Leading = 5, Trailing = 6, Width = 7, Height = 8, CenterX = 9, CenterY = 10 }
	public enum NSLayoutRelation { LessThanOrEqual = -1, Equal = 0, GreaterThanOrEqual = 1 }

	public class NSLayoutConstraint : NSObject
	{
		public NSLayoutConstraint() { }
		public NSLayoutConstraint(IntPtr handle) : base(handle) { }

		public static NSLayoutConstraint Create(NSObject view1, NSLayoutAttribute attribute1, NSLayoutRelation relation, NSObject view2, NSLayoutAttribute attribute2, nfloat multiplier, nfloat constant)
		{
			return new NSLayoutConstraint { FirstItem = view1, FirstAttribute = attribute1, Relation = relation, SecondItem = view2, SecondAttribute = attribute2, Multiplier = multiplier, Constant = constant };
		}

		public NSObject FirstItem { get; private set; }
		public NSLayoutAttribute FirstAttribute { get; private set; }
		public NSLayoutRelation Relation { get; private set; }
		public NSObject SecondItem { get; private set; }
		public NSLayoutAttribute SecondAttribute { get; private set; }
		public nfloat Multiplier { get; private set; }
		public nfloat Constant { get; set; }
		public float Priority { get; set; } = 1000;
		public bool Active { get; set; } = true;
	}

	/// <summary>A layer; it only keeps its colour.</summary>
	public class CALayer : NSObject
	{
		public CGColor BackgroundColor { get; set; }
		public nfloat CornerRadius { get; set; }
	}

	public class NSView : NSResponder
	{
		private readonly List<NSView> _subviews = new List<NSView>();
		private readonly List<NSLayoutConstraint> _constraints = new List<NSLayoutConstraint>();

		public NSView() { }
		public NSView(IntPtr handle) : base(handle) { }
		public NSView(NSCoder coder) : base(coder) { }
		public NSView(CGRect frameRect) { Frame = frameRect; }

		public virtual CGRect Frame { get; set; }
		public virtual CGRect Bounds { get { return new CGRect(0, 0, Frame.Width, Frame.Height); } set { Frame = new CGRect(Frame.X, Frame.Y, value.Width, value.Height); } }
		public virtual bool Hidden { get; set; }
		public virtual bool NeedsDisplay { get; set; }
		public virtual bool NeedsLayout { get; set; }
		/// <summary>Nothing is laid out here.</summary>
		public virtual void LayoutSubtreeIfNeeded() { }
		public virtual bool WantsLayer { get; set; }
		public virtual CALayer Layer { get; set; } = new CALayer();
		public virtual string Identifier { get; set; }
		public virtual string ToolTip { get; set; }
		public virtual bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;
		public virtual NSView Superview { get; private set; }
		public virtual NSWindow Window { get { return _window ?? Superview?.Window; } internal set { _window = value; } }
		private NSWindow _window;

		/// <summary>Animations end at once: the animator is the view itself.</summary>
		public virtual NSView Animator { get { return this; } }

		public virtual NSView[] Subviews { get { return _subviews.ToArray(); } }

		public virtual void AddSubview(NSView aView)
		{
			aView.RemoveFromSuperview();
			_subviews.Add(aView);
			aView.Superview = this;
		}

		public virtual void RemoveFromSuperview()
		{
			Superview?._subviews.Remove(this);
			Superview = null;
		}

		public virtual void RemoveFromSuperviewWithoutNeedingDisplay() { RemoveFromSuperview(); }

		public virtual NSLayoutConstraint[] Constraints { get { return _constraints.ToArray(); } }
		public virtual void AddConstraint(NSLayoutConstraint constraint) { _constraints.Add(constraint); }
		public virtual void AddConstraints(NSLayoutConstraint[] constraints) { _constraints.AddRange(constraints); }
		public virtual void RemoveConstraint(NSLayoutConstraint constraint) { _constraints.Remove(constraint); }
		public virtual void RemoveConstraints(NSLayoutConstraint[] constraints) { foreach (var c in constraints) _constraints.Remove(c); }
		public virtual void UpdateConstraints() { }

		public virtual void SetNeedsDisplayInRect(CGRect rect) { NeedsDisplay = true; }

		/// <summary>Called by AppKit to draw; never called here, since nothing is shown.</summary>
		public virtual void DrawRect(CGRect dirtyRect) { }
		public virtual void Draw(CGRect dirtyRect) { DrawRect(dirtyRect); }
		public virtual void SetFrameSize(CGSize newSize) { Frame = new CGRect(Frame.Location, newSize); }
	}

	public enum NSTextAlignment { Left = 0, Right = 1, Center = 2, Justified = 3, Natural = 4 }
	public enum NSCellStateValue { Mixed = -1, Off = 0, On = 1 }
	public enum NSBorderType { NoBorder = 0, LineBorder = 1, BezelBorder = 2, GrooveBorder = 3 }

	public class NSControl : NSView
	{
		public NSControl() { }
		public NSControl(IntPtr handle) : base(handle) { }
		public NSControl(NSCoder coder) : base(coder) { }

		public virtual string StringValue { get; set; } = string.Empty;
		public virtual NSAttributedString AttributedStringValue
		{
			get { return _attributed ?? new NSAttributedString(StringValue); }
			set { _attributed = value; StringValue = value?.Value ?? string.Empty; }
		}
		private NSAttributedString _attributed;
		public virtual int IntValue { get { int v; return int.TryParse(StringValue, out v) ? v : 0; } set { StringValue = value.ToString(); } }
		public virtual bool Enabled { get; set; } = true;
		public virtual NSTextAlignment Alignment { get; set; }
		public virtual NSFont Font { get; set; }
		public virtual nint Tag { get; set; }
		public virtual NSObject Target { get; set; }
		public virtual ObjCRuntime.Selector Action { get; set; }

		/// <summary>What the control does when a user clicks it: a test or the code calls PerformClick.</summary>
		public event EventHandler Activated;

		public virtual void PerformClick(NSObject sender) { Activated?.Invoke(this, EventArgs.Empty); }
		public virtual void SizeToFit() { }
	}

	public class NSText : NSView
	{
		public virtual NSRange SelectedRange { get; set; }
		public virtual string Value { get; set; }
	}

	public class NSTextView : NSText
	{
		public NSTextView() { }
		public NSTextView(IntPtr handle) { }
		public NSTextView(NSCoder coder) { }
		public virtual bool Editable { get; set; } = true;
	}

	public class NSTextField : NSControl
	{
		private readonly NSText _editor = new NSText();

		public NSTextField() { }
		public NSTextField(IntPtr handle) : base(handle) { }
		public NSTextField(NSCoder coder) : base(coder) { }
		public NSTextField(CGRect frame) { Frame = frame; }

		public virtual NSColor TextColor { get; set; }
		public virtual NSColor BackgroundColor { get; set; }
		public virtual bool DrawsBackground { get; set; }
		public virtual bool Editable { get; set; }
		public virtual bool Selectable { get; set; }
		public virtual bool Bordered { get; set; }
		public virtual string PlaceholderString { get; set; }
		public virtual NSObject WeakDelegate { get; set; }
		/// <summary>The field editor while the field is edited: the stand-in's field is always being edited.</summary>
		public virtual NSText CurrentEditor { get { return _editor; } }
	}

	public class NSSecureTextField : NSTextField
	{
		public NSSecureTextField() { }
		public NSSecureTextField(IntPtr handle) : base(handle) { }
		public NSSecureTextField(NSCoder coder) : base(coder) { }
	}

	public class NSButton : NSControl
	{
		public NSButton() { }
		public NSButton(IntPtr handle) : base(handle) { }
		public NSButton(NSCoder coder) : base(coder) { }
		public NSButton(CGRect frame) { Frame = frame; }

		public virtual string Title { get; set; } = string.Empty;
		public virtual NSAttributedString AttributedTitle { get { return _attributedTitle ?? new NSAttributedString(Title); } set { _attributedTitle = value; Title = value?.Value ?? string.Empty; } }
		private NSAttributedString _attributedTitle;
		public virtual NSCellStateValue State { get; set; }
		public virtual NSImage Image { get; set; }
		public virtual string KeyEquivalent { get; set; } = string.Empty;
		public virtual NSButtonCell Cell { get; } = new NSButtonCell();
	}

	public class NSButtonCell : NSCell
	{
		public NSButtonCell() { }
		public NSButtonCell(IntPtr handle) : base(handle) { }
	}

	public class NSImageView : NSControl
	{
		public NSImageView() { }
		public NSImageView(IntPtr handle) : base(handle) { }
		public NSImageView(NSCoder coder) : base(coder) { }
		public virtual NSImage Image { get; set; }
	}

	public class NSProgressIndicator : NSView
	{
		public NSProgressIndicator() { }
		public NSProgressIndicator(IntPtr handle) : base(handle) { }
		public NSProgressIndicator(NSCoder coder) : base(coder) { }
		public bool Animating { get; private set; }
		public virtual void StartAnimation(NSObject sender) { Animating = true; }
		public virtual void StopAnimation(NSObject sender) { Animating = false; }
	}

	public class NSBox : NSView
	{
		public NSBox() { }
		public NSBox(IntPtr handle) : base(handle) { }
		public NSBox(NSCoder coder) : base(coder) { }
		public virtual NSColor FillColor { get; set; }
		public virtual NSColor BorderColor { get; set; }
		public virtual string Title { get; set; }
	}

	public class NSSegmentedControl : NSControl
	{
		private readonly Dictionary<nint, string> _labels = new Dictionary<nint, string>();
		private readonly Dictionary<nint, bool> _enabled = new Dictionary<nint, bool>();

		public NSSegmentedControl() { }
		public NSSegmentedControl(IntPtr handle) : base(handle) { }
		public NSSegmentedControl(NSCoder coder) : base(coder) { }

		public virtual nint SegmentCount { get; set; }
		public virtual nint SelectedSegment { get; set; } = -1;
		public virtual void SetLabel(string label, nint segment) { _labels[segment] = label; }
		public virtual string GetLabel(nint segment) { string l; return _labels.TryGetValue(segment, out l) ? l : null; }
		public virtual void SetEnabled(bool enabled, nint segment) { _enabled[segment] = enabled; }
		public virtual bool IsEnabled(nint segment) { bool e; return !_enabled.TryGetValue(segment, out e) || e; }
		public virtual void SetSelected(bool selected, nint segment) { if (selected) SelectedSegment = segment; }
	}

	public enum NSScrollerStyle { Legacy = 0, Overlay = 1 }
	public enum NSScrollerKnobStyle { Default = 0, Dark = 1, Light = 2 }
	public enum NSScrollElasticity { Automatic = 0, None = 1, Allowed = 2 }

	public class NSScrollView : NSView
	{
		public NSScrollView() { }
		public NSScrollView(IntPtr handle) : base(handle) { }
		public NSScrollView(NSCoder coder) : base(coder) { }
		public virtual bool DrawsBackground { get; set; } = true;
		public virtual NSScrollElasticity HorizontalScrollElasticity { get; set; }
		public virtual NSScrollElasticity VerticalScrollElasticity { get; set; }
		public virtual NSScrollerStyle ScrollerStyle { get; set; }
		public virtual NSScrollerKnobStyle ScrollerKnobStyle { get; set; }
		public virtual NSBorderType BorderType { get; set; }
		public virtual NSView DocumentView { get; set; }
		public virtual bool AutohidesScrollers { get; set; }
		public virtual NSClipView ContentView { get; } = new NSClipView();
	}

	public class NSClipView : NSView
	{
		public NSClipView() { }
		public NSClipView(IntPtr handle) : base(handle) { }
	}

	public class NSSplitViewDelegate : NSObject
	{
		public NSSplitViewDelegate() { }
		public NSSplitViewDelegate(IntPtr handle) : base(handle) { }
	}

	public class NSSplitView : NSView
	{
		private readonly Dictionary<nint, nfloat> _dividers = new Dictionary<nint, nfloat>();

		public NSSplitView() { }
		public NSSplitView(IntPtr handle) : base(handle) { }
		public NSSplitView(NSCoder coder) : base(coder) { }
		public virtual NSSplitViewDelegate Delegate { get; set; }
		public virtual bool IsVertical { get; set; }
		public virtual nfloat DividerThickness { get { return 1; } }
		public virtual NSColor DividerColor { get { return NSColor.Gray; } }
		public virtual void SetPositionOfDivider(nfloat position, nint dividerIndex) { _dividers[dividerIndex] = position; }
		public virtual nfloat GetPositionOfDivider(nint dividerIndex) { nfloat p; return _dividers.TryGetValue(dividerIndex, out p) ? p : 0; }
		public virtual void DrawDivider(CGRect rect) { }
		public virtual NSObject WeakDelegate { get; set; }

		/// <summary>The divider's furthest position: the view's extent along the split, less the divider.</summary>
		public virtual nfloat MaxPositionOfDivider(nint dividerIndex)
		{
			nfloat extent = IsVertical ? Frame.Width : Frame.Height;
			return extent - DividerThickness;
		}

		public virtual nfloat MinPositionOfDivider(nint dividerIndex) { return 0; }
	}
}
