namespace RalnoVan.ViewModel
{
    /// <summary>
    /// The older name the main form refreshes the hardware info window's view model by.
    /// </summary>
    public static class HardwareInfoWindowViewModelOlderNames
    {
        extension(HardwareInfoWindowViewModel viewModel)
        {
            /// <summary>Reads the active device's identity and calibration again.</summary>
            public void Refresh() => viewModel.UpdateDeviceIdentifierData();
        }
    }
}
