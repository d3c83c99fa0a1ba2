using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Generic;

namespace RalnoVan.Capture.Backend.Models
{
    /// <summary>
    /// Settings for one capture session: the adapters, a time span, the scanning state and the data
    /// source.
    /// </summary>
    public class CaptureConfiguration
    {
        private readonly ScanningState scanningState;
        private readonly TimeSpan timeSpan;
        private readonly DataSourceInfo dataSourceInfo;
        private readonly List<AdapterCaptureConfiguration> adapterCaptureConfigs;

        public ScanningState ItsScanningState
        {
            get { return scanningState; }
        }
        public TimeSpan ItsTimeSpan
        {
            get { return timeSpan; }
        }
        public DataSourceInfo ItsDataSourceInfo
        {
            get { return dataSourceInfo; }
        }
        public List<AdapterCaptureConfiguration> ItsAdapterConfigs
        {
            get { return adapterCaptureConfigs; }
        }

        /// <summary>
        /// Values are stored as given without checks; the adapter list is kept by reference, so
        /// changes made by the caller are visible through ItsAdapterConfigs.
        /// </summary>
        public CaptureConfiguration(List<AdapterCaptureConfiguration> adapterCaptureConfigurations, TimeSpan timeSpan, ScanningState scanningState, DataSourceInfo dataSourceInfo)
        {
            this.timeSpan = timeSpan;
            this.scanningState = scanningState;
            this.adapterCaptureConfigs = adapterCaptureConfigurations;
            this.dataSourceInfo = dataSourceInfo;
        }
    }
}
