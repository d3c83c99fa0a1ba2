/*
 * Keeps a horizontal strip of tab views in step with the imported handler's filter tab collection.
 * Once MEF has filled the import, OnImportsSatisfied subscribes to collection changes. Added tabs
 * get new FilterTabViewController views appended to a StackView inside the scroll view, while a
 * removal rebuilds every view from the collection. Each tab model's PropertyChanged is watched for
 * ItsReselectFlag, which also rebuilds the views and flashes the matching tab. ItsFilterTabViews
 * mirrors the stack view's subviews and holds the subscriptions that cleanup removes.
 */
using AppKit;
using Foundation;
using System;
using RalnoVan.Inssider.Services;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Mac.Helpers;
using System.Linq;

namespace Inssider.Filters.Mac.Controllers
{
	[Register("FilterTabsViewController"), System.ComponentModel.Composition.Export, RalnoVan.Infrastructure.Mac.Prismac.RegionViewController("FilterTabsContentRegion")]
	public class FilterTabsViewController: NSViewController, IPartImportsSatisfiedNotification
	{
		[Import]
		private FilterTabsHandler MyFilterTabsHandler;

		private StackView ItsStackView;
		/// <summary>
		/// Parallel to ItsStackView's subviews in the same order; each entry keeps a
		/// PropertyChanged subscription on its model until CleanUpFilterTabViewController runs.
		/// </summary>
		private List<FilterTabViewController> ItsFilterTabViews = new List<FilterTabViewController>();

		//Called when created from unmanaged code
		public FilterTabsViewController(IntPtr handle) : base(handle)
		{ }

		// Called when created directly from a XIB file
		[Foundation.Export("initWithCoder:")]
		public FilterTabsViewController(NSCoder coder) : base(coder)
		{ }


		// Call to load from the XIB/NIB file
		public FilterTabsViewController () : base ("FilterTabsView", NSBundle.MainBundle)
		{ }

		public override void AwakeFromNib()
		{
			// StackView chains subviews left to right and pins its right edge to the last one, so
			// its width grows with the tabs and the scroll view can scroll them.
			ItsStackView = new StackView { WantsLayer = true};
			ScrollView.ContentView.AddSubviewAndFill(ItsStackView);

			//It would be nice to do this in a XIB but I can't seem to make it work, gah!
			ScrollView.DrawsBackground = false;
			ScrollView.BorderType = NSBorderType.NoBorder;
			ScrollView.ScrollerStyle = NSScrollerStyle.Overlay;
			ScrollView.AutohidesScrollers = true;
			ScrollView.ScrollerKnobStyle = NSScrollerKnobStyle.Dark;
			ScrollView.VerticalScrollElasticity = NSScrollElasticity.None;

			ScrollView.DocumentView = ItsStackView;
		}

		public void OnImportsSatisfied()
		{
			MyFilterTabsHandler.ItsFilterTabs.CollectionChanged += FilterTabsCollectionChangedHandler;
		}

		protected void FilterTabsCollectionChangedHandler(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
		{
			var filterTabs = MyFilterTabsHandler.ItsFilterTabs;
			// Replace, Move and Reset actions fall through and leave the views unchanged.
			switch( args.Action )
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
					AddFilterTabViews(args.NewItems);
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
					//Recreating all the filter tab views here since we don't know which one got removed from
					//the array a priori.
					RemoveFilterTabViews();
					AddFilterTabViews(MyFilterTabsHandler.ItsFilterTabs);
					break;
			}

		}

		private void AddFilterTabViews(System.Collections.IList tabs)
		{
			// Reading fVC.View loads the FilterTabView nib, so the tab's AwakeFromNib sets its
			// title and width before StackView fixes that width as a constraint.
			foreach (RalnoVan.Inssider.Models.BaseFilterTab filterTab in tabs)
			{
				FilterTabViewController fVC = new FilterTabViewController(filterTab);
				filterTab.PropertyChanged += FilterTabModelPropertyChanged;
				ItsFilterTabViews.Add(fVC);
				ItsStackView.AddSubview(fVC.View);
			}
		}

		private void RemoveFilterTabViews()
		{
			foreach (FilterTabViewController fTabVC in ItsFilterTabViews)
			{
				fTabVC.View.RemoveFromSuperviewWithoutNeedingDisplay();
				CleanUpFilterTabViewController(fTabVC);
			}
			ItsFilterTabViews.Clear();
		}

		void FilterTabModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (!e.PropertyName.Equals("ItsReselectFlag"))
				return;

			//This object will be the filter tab model in the filterTabHandler's collection
			RalnoVan.Inssider.Interfaces.ITabElement tab = (RalnoVan.Inssider.Interfaces.ITabElement)sender;

			// Only a flag set to true acts; the notification for the flag returning to false is
			// ignored.
			if (!tab.ItsReselectFlag)
				return;

			//Here's where I reset the filter selection code
			RemoveFilterTabViews();
			AddFilterTabViews(MyFilterTabsHandler.ItsFilterTabs);
			// The rebuild creates new controllers, so the match is found by model: with tabs A, B,
			// C and B reselected, only B's new view flashes.
			foreach (FilterTabViewController fTabVC in ItsFilterTabViews)
			{
				if (fTabVC.ItsTabModel.Equals(tab))
				{
					fTabVC.FlashSelectedTab();
					break;
				}
			}
		}

		public bool HasTabsToShow()
		{
			return MyFilterTabsHandler.ItsFilterTabs.Any();
		}

		void CleanUpFilterTabViewController(FilterTabViewController filterTabController)
		{
			filterTabController.ItsTabModel.PropertyChanged -= FilterTabModelPropertyChanged;
			filterTabController.Dispose();
			filterTabController = null;
		}

		protected override void Dispose(bool disposing)
		{
			// Unsubscribes and disposes each tab controller before the handler subscription and
			// outlets are released.
			foreach (FilterTabViewController fTabVC in ItsFilterTabViews)
			{
				CleanUpFilterTabViewController(fTabVC);
			}
			ItsFilterTabViews.Clear();
			ItsFilterTabViews = null;

			MyFilterTabsHandler.ItsFilterTabs.CollectionChanged -= FilterTabsCollectionChangedHandler;

			ReleaseDesignerOutlets();
			base.Dispose(disposing);
		}

		[Outlet]
		private NSScrollView ScrollView { get; set; }

		[Outlet]
		private NSView ContainerView { get; set; }

		private void ReleaseDesignerOutlets()
		{
			if (ContainerView != null)
			{
				ContainerView.Dispose();
				ContainerView = null;
			}

			if (ScrollView != null)
			{
				ScrollView.Dispose();
				ScrollView = null;
			}
		}
	}
}
