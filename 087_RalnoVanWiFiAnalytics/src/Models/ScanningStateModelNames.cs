namespace RalnoVan.WiFiAnalytics.Models
{
    /// <summary>
    /// The names the 066 graph view models read the scanning state by. A scan is running while
    /// live data comes in; sweep data can be shown without a device while a .wsx recording plays;
    /// the graphs are ready once either gives them data.
    /// </summary>
    public static class ScanningStateModelNames
    {
        extension(ScanningStateModel model)
        {
            public bool IsScanning => model.ItsIsLiveDataFlag;
            public bool IsRunning => model.ItsIsLiveDataFlag;
            public bool IsReady => model.ItsIsLiveDataFlag || model.ItsPlayingWsxFileFlag;
            public bool ItsIsLive => model.ItsIsLiveDataFlag;
            public bool IsLive => model.ItsIsLiveDataFlag;
            public bool GetLiveStatusState() => model.ItsIsLiveDataFlag;
            public bool ItsCanShowSweepData => model.ItsPlayingWsxFileFlag;
            public bool HasSweepData => model.ItsPlayingWsxFileFlag;
            public bool IsSpectrumDataAvailable => model.ItsPlayingWsxFileFlag;
            public bool GetSweepInitializationState() => model.ItsPlayingWsxFileFlag;
        }
    }
}
