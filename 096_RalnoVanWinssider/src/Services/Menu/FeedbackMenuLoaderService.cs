/*
 * MEF exports this class both as an IMenuLoaderService and under its own type, then fills its two
 * imported fields: the feedback view model and the menu service.
 */
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.Infrastructure.Windows.MenuManager;
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Infrastructure;

namespace RalnoVan.Winssider.Services.Menu
{
	[Export(typeof(IMenuLoaderService))]
	[Export(typeof(FeedbackMenuLoaderService))]
	public partial class FeedbackMenuLoaderService : IMenuLoaderService
	{
		#region Fields

		/// <summary>
		/// Lazy defers creating the view model until Value is first read.
		/// </summary>
		[Import]
		protected Lazy<SendFeedbackWindowViewModel> _feedbackWindowViewModel;

		[Import]
		protected IMenuService _menuService;

		/// <summary>
		/// Getter-only with no initializer, so it stays 0 unless set in a constructor.
		/// </summary>
		public int ItsTopLevelPreferredPosition
		{
			get;
		}

		#endregion Fields
	}
}
