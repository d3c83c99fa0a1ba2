namespace RalnoVan.InssiderPro
{
	using RalnoVan.Inssider.Events;
	using RalnoVan.InssiderPro.Enums;

	public partial class ProUIComposer
	{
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
