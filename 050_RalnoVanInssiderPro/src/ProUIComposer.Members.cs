namespace RalnoVan.InssiderPro
{
	using System.ComponentModel.Composition;
	using RalnoVan.Inssider.Events;
	using RalnoVan.InssiderPro.Enums;
	using RalnoVan.UnilyticsLogger.NPS.Windows;

	public partial class ProUIComposer
	{
		/// <summary>
		/// The survey's menu (079): imported so that the Help menu holds Send Feedback, as every Winssider composer has it
		/// (049 UIComposer).
		/// </summary>
		[Import]
		private NetPromoterScoreMenu _npsMenu;

		/// <summary>
		/// The composer starts at the first start-up stage, before any state event arrives.
		/// </summary>
		private void InitializeComposer()
		{
			_currentAppState = InssiderAppState.InitializingScanners;
		}

		/// <summary>
		/// The view selection comes with its arguments; the composer switches on the view type alone.
		/// </summary>
		private void SubscribeToPcapParse(ViewTypeSelectedEventArgs args)
		{
			SwitchOnViewType(args.ItsViewType);
		}
	}
}
