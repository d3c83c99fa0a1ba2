namespace RalnoVan.Winssider
{
	public abstract partial class ModuleDefinition
	{
		/// <summary>
		/// Called by the module initializer once the imports are satisfied: the licence is
		/// verified first, and the UI is composed and scanning started only for a verified licence.
		/// </summary>
		public void Initialize()
		{
			_licenseService.Verify();

			if (_licenseService.IsLicenseVerified)
			{
				ComposeUI();
				// As 049's module starts scanning (its StartScanning, shared by the Windows modules).
				Inssider.Windows.ModuleDefinition.StartScanning(_eventAggregator, _dataEmitter);
			}
		}
	}
}
