namespace RalnoVan.InssiderPro.ViewModels
{
	public partial class DeviceNameUpsellViewModel
	{
		/// <summary>
		/// Ends the view model's event subscription, once.
		/// </summary>
		public void Dispose()
		{
			if (_subscriptionToken != null)
			{
				_subscriptionToken.Dispose();
				_subscriptionToken = null;
			}
		}
	}
}
