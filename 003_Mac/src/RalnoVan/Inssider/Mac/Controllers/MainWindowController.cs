/*
 * Lays out and toggles the regions of the main window. When the nib loads, it records the
 * filter-tab height, builds fill constraints between the main and detail regions, paints the
 * backgrounds, gives both splitters a delegate and hides the help overlay. The public Show and
 * Hide methods show one of three detail panes, slide the detail container in or out by swapping
 * constraint sets, collapse the app-state and filter-tab areas, and move the graph divider while
 * remembering the left pane's width. Any window resize closes the help overlay, except the resize
 * that showing the overlay causes itself.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;
using Foundation;
using AppKit;
using RalnoVan.Infrastructure.Mac.Helpers;
using CoreGraphics;

namespace RalnoVan.Inssider.Mac.Controllers
{
	[System.ComponentModel.Composition.Export]
	[Register("MainWindowController")]
	public partial class MainWindowController : NSWindowController
	{
		
		const int DetailsHeight = 0;

		[Import]
		InssiderColorFactory ItsInssiderColorFactory;

		/// <summary>
		/// Exported under the "Shell" contract as an NSWindow, so other composed parts can import
		/// the main window without depending on this controller.
		/// </summary>
		[System.ComponentModel.Composition.Export("Shell", typeof(NSWindow))]
		public MainWindow Window
		{
			get { try { return (MainWindow)base.Window; } catch (Exception ex) { throw ex; } }
		}

		public NSLayoutConstraint ItsGroupSelectorRegionWidthConstraint
		{
			get{ return this.groupSelectorRegionWidth; }
		}

		/// <summary>
		/// Built once in AwakeFromNib. Opening the details view removes them from detailRegion, and
		/// hiding it adds them back.
		/// </summary>
		NSLayoutConstraint[] appStateContainerConstraints;
		/// <summary>
		/// Captured from the nib before anything can zero the constraint, so
		/// ShowFilterTabsContainer can restore the designed height.
		/// </summary>
		nfloat itsFilterTabsRestingHeight;
		/// <summary>
		/// Width of the first splitter pane, saved by either Hide*Graph method. It is 0 until one
		/// of them runs, so ShowBothGraphs called first moves the divider to 0.
		/// </summary>
		nfloat itsAppChannelGraphWidth;
		/// <summary>
		/// True only inside ShowHelpOverlayContainer, so the resize that method triggers does not
		/// close the overlay it just opened.
		/// </summary>
		bool suppressHelpOverlayDismissal;
		
		/// <summary>
		/// Height used for the app-state area when ShowAppStateContainer is called with fillView
		/// false.
		/// </summary>
		const int itsHiddenAppStateContainerHeight = 68;
		/// <summary>
		/// The window content is forced to this size (1118 by 680) whenever the help overlay is
		/// shown.
		/// </summary>
		const int itsHelpOverlayContainerHeight = 680;
		const int itsHelpOverlayContainerWidth = 1118;

		[Outlet]
		NSLayoutConstraint groupSelectorRegionWidth { get; set; }

		[Outlet]
		NSBox appStateContainer { get; set; }

		[Outlet]
		NSLayoutConstraint appStateContainerHeight { get; set; }

		[Outlet]
		NSView graphRegion { get; set; }

		[Outlet]
		NSView channelDetails { get; set; }

		[Outlet]
		NSView detailRegionContainer { get; set; }

		[Outlet]
		NSView essidDetails { get; set; }

		[Outlet]
		NSLayoutConstraint filterTabsHeight { get; set; }

		[Outlet]
		NSView filterTabsContainer { get; set; }

		[Outlet]
		NSLayoutConstraint appStateContainerDetailsView { get; set; }

		[Outlet]
		NSView mainRegion { get; set; }

		[Outlet]
		NSView detailRegion { get; set; }

		[Outlet]
		NSView helpOverlayContainer { get; set; }

		[Outlet]
		RalnoVan.Infrastructure.Mac.UI.CustomSplitView mainSplitter { get; set; }

		[Outlet]
		NSSplitView graphContainerSplitter { get; set; }

		[Outlet]
		NSView radioDetails { get; set; }

		/// <summary>
		/// Disposes every designer outlet and nulls its reference. The null checks make a second
		/// call harmless.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (groupSelectorRegionWidth != null) {
				groupSelectorRegionWidth.Dispose ();
				groupSelectorRegionWidth = null;
			}

			if (appStateContainer != null) {
				appStateContainer.Dispose ();
				appStateContainer = null;
			}

			if (appStateContainerHeight != null) {
				appStateContainerHeight.Dispose ();
				appStateContainerHeight = null;
			}

			if (graphRegion != null) {
				graphRegion.Dispose ();
				graphRegion = null;
			}

			if (detailRegionContainer != null) {
				detailRegionContainer.Dispose ();
				detailRegionContainer = null;
			}

			if (essidDetails != null) {
				essidDetails.Dispose ();
				essidDetails = null;
			}

			if (filterTabsHeight != null) {
				filterTabsHeight.Dispose ();
				filterTabsHeight = null;
			}

			if (filterTabsContainer != null) {
				filterTabsContainer.Dispose ();
				filterTabsContainer = null;
			}

			if (appStateContainerDetailsView != null) {
				appStateContainerDetailsView.Dispose ();
				appStateContainerDetailsView = null;
			}

			if (mainRegion != null) {
				mainRegion.Dispose ();
				mainRegion = null;
			}

			if (detailRegion != null) {
				detailRegion.Dispose ();
				detailRegion = null;
			}

			if (helpOverlayContainer != null) {
				helpOverlayContainer.Dispose ();
				helpOverlayContainer = null;
			}

			if (mainSplitter != null) {
				mainSplitter.Dispose ();
				mainSplitter = null;
			}

			if (graphContainerSplitter != null) {
				graphContainerSplitter.Dispose ();
				graphContainerSplitter = null;
			}

			if (radioDetails != null) {
				radioDetails.Dispose ();
				radioDetails = null;
			}

			if (channelDetails != null) {
				channelDetails.Dispose ();
				channelDetails = null;
			}
		}

		#region Constructors

		// Called when created from unmanaged code
		public MainWindowController (IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Foundation.Export ("initWithCoder:")]
		public MainWindowController (NSCoder coder) : base (coder)
		{
		}
		
		// Call to load from the XIB/NIB file
		public MainWindowController () : base ("MainWindow")
		{
		}

		/// <summary>
		/// The tab height must be read first, before any Hide call sets the constant to 0. The
		/// Layer assignments assume these views are layer-backed in the nib, because otherwise
		/// Layer has no value.
		/// </summary>
		public override void AwakeFromNib ()
		{
			itsFilterTabsRestingHeight = this.filterTabsHeight.Constant;
			appStateContainerConstraints = ConstraintExtensions.ConstraintFill (this.mainRegion, this.detailRegion, 0);
			var color = this.ItsInssiderColorFactory.GetApplicationBackgroundColor ().ToCGColor ();
			detailRegion.Layer.BackgroundColor = color;
			filterTabsContainer.Layer.BackgroundColor = color;
			graphRegion.Layer.BackgroundColor = color;

			mainSplitter.WeakDelegate = new RalnoVan.Infrastructure.Mac.UI.CustomSplitterDelegate ();
			graphContainerSplitter.WeakDelegate = new RalnoVan.Infrastructure.Mac.UI.CustomSplitterDelegate ();

			helpOverlayContainer.Hidden = true;
			// Paired with the unsubscribe in Dispose.
			Window.DidResize += DidResize;
			// Requires CFBundleDisplayName in the Info dictionary, because ToString is called on
			// the lookup result.
			Window.Title = NSBundle.MainBundle.ObjectForInfoDictionary ("CFBundleDisplayName").ToString ();
		}

		/// <summary>
		/// Each Show*DetailsView method leaves exactly one of the three detail panes visible before
		/// sliding the container open.
		/// </summary>
		public void ShowChannelDetailsView ()
		{
			essidDetails.Hidden = true;
			channelDetails.Hidden = false;
			radioDetails.Hidden = true;
			OpenDetailsView();
		}

		public void ShowRadioDetailsView ()
		{
			essidDetails.Hidden = true;
			channelDetails.Hidden = true;
			radioDetails.Hidden = false;
			OpenDetailsView();
		}

		public void ShowEssidDetailsView ()
		{
			essidDetails.Hidden = false;
			channelDetails.Hidden = true;
			radioDetails.Hidden = true;
			OpenDetailsView();
		}

		/// <summary>
		/// Removes the fill constraints so that detailRegion is free, then animates the container
		/// to start at mainRegion's right edge. For example, with a 1200-point window and a
		/// mainRegion max X of 800, the container moves to x 800 with width 400. The details
		/// constraint is then added, and constraints are updated once the animation group closes.
		/// </summary>
		void OpenDetailsView ()
		{
			NSAnimationContext.BeginGrouping ();
			NSAnimationContext.CurrentContext.Duration = 0.03f;
			detailRegion.RemoveConstraints (appStateContainerConstraints);
			var mainRegionFrame = mainRegion.Frame;
			((NSView)detailRegionContainer.Animator).Frame = new CGRect (mainRegionFrame.GetMaxX (), mainRegionFrame.GetMinY (), 
														this.Window.Frame.Width - mainRegionFrame.GetMaxX (), detailRegionContainer.Frame.Height);
			mainRegion.AddConstraint(appStateContainerDetailsView);
			NSAnimationContext.EndGrouping ();
			detailRegion.UpdateConstraints();
		}

		/// <summary>
		/// Reverses OpenDetailsView: it drops the details constraint, restores the fill constraints
		/// and shrinks the container to an empty rect over the same 0.03 s.
		/// </summary>
		public void HideDetailsView ()
		{
			NSAnimationContext.BeginGrouping ();
			NSAnimationContext.CurrentContext.Duration = 0.03f;
			mainRegion.RemoveConstraint (appStateContainerDetailsView);
			detailRegion.AddConstraints (appStateContainerConstraints.ToArray ());
			((NSView)detailRegionContainer.Animator).Frame = CGRect.Empty;
			NSAnimationContext.EndGrouping ();
			detailRegion.UpdateConstraints();
		}
		
		/// <summary>
		/// The early return keeps an already hidden area from being animated again.
		/// </summary>
		public void HideAppStateContainer ()
		{
			if (appStateContainer.Hidden)
				return;

			NSAnimationContext.BeginGrouping ();
			NSAnimationContext.CurrentContext.Duration = 0.3f;
			((NSView)appStateContainer.Animator).Hidden = true;
			NSAnimationContext.EndGrouping ();
		}

		/// <summary>
		/// fillView true sets the height constant to 0, and false sets it to 68. The constant is
		/// set before the animated unhide, so both changes fall in the same 0.3 s group.
		/// </summary>
		public void ShowAppStateContainer (bool fillView = true)
		{
			if(!appStateContainer.Hidden)
				return;

			NSAnimationContext.BeginGrouping ();
			NSAnimationContext.CurrentContext.Duration = 0.3f;
			appStateContainerHeight.Constant = fillView ? 0 : itsHiddenAppStateContainerHeight;
			((NSView)appStateContainer.Animator).Hidden = false;
			NSAnimationContext.EndGrouping ();
		}

		/// <summary>
		/// Zeroes the height constraint as well as hiding the view, so the layout takes back the
		/// space. ShowFilterTabsContainer restores the saved resting height.
		/// </summary>
		public void HideFilterTabsContainer ()
		{
			if (filterTabsContainer.Hidden)
				return;

			this.filterTabsHeight.Constant = 0;
			filterTabsContainer.Hidden = true;
		}

		public void ShowFilterTabsContainer ()
		{
			if (!filterTabsContainer.Hidden)
				return;

			this.filterTabsHeight.Constant = itsFilterTabsRestingHeight;
			filterTabsContainer.Hidden = false;
		}

		/// <summary>
		/// Saves the left pane's width, then pushes the divider to its maximum, which collapses the
		/// right pane. HideLeftGraph does the same with the minimum position.
		/// </summary>
		public void HideRightGraph ()
		{
			itsAppChannelGraphWidth = this.graphContainerSplitter.Subviews.ElementAt (0).Frame.Width;
			graphContainerSplitter.SetPositionOfDivider (graphContainerSplitter.MaxPositionOfDivider(0), 0);
		}

		/// <summary>
		/// Restores the divider to the width saved by the last Hide*Graph call.
		/// </summary>
		public void ShowBothGraphs ()
		{
			graphContainerSplitter.SetPositionOfDivider (itsAppChannelGraphWidth, 0);
		}

		public void HideLeftGraph ()
		{
			itsAppChannelGraphWidth = this.graphContainerSplitter.Subviews.ElementAt (0).Frame.Width;
			graphContainerSplitter.SetPositionOfDivider (graphContainerSplitter.MinPositionOfDivider(0), 0);
		}
		
		/// <summary>
		/// Any user or programmatic resize closes the help overlay unless the suppression flag is
		/// set.
		/// </summary>
		void DidResize (object sender, EventArgs e)
		{
			if (!suppressHelpOverlayDismissal)
			{
				HideHelpOverlayContainer ();
			}
		}

		/// <summary>
		/// The flag is raised only around SetContentSize, so a resize event fired by that call
		/// leaves the overlay visible. It is cleared afterwards, so later resizes close the overlay
		/// again.
		/// </summary>
		public void ShowHelpOverlayContainer ()
		{
			suppressHelpOverlayDismissal = true;
			helpOverlayContainer.Hidden = false;

			Window.SetContentSize (new CGSize { Width = itsHelpOverlayContainerWidth, Height = itsHelpOverlayContainerHeight });

			suppressHelpOverlayDismissal = false;
		}

		public void HideHelpOverlayContainer ()
		{
			helpOverlayContainer.Hidden = true;
		}

		/// <summary>
		/// Detaches the resize handler before base disposal, so the window no longer calls into
		/// this controller.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			Window.DidResize -= DidResize;

			base.Dispose (disposing);
		}


		#endregion

	}
}
