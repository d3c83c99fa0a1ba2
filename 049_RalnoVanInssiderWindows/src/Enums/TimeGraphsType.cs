namespace RalnoVan.Inssider.Windows.Enums
{
	/// <summary>
	///     The kinds of graphs that can be shown in the time charts
	/// </summary>
	public enum TimeGraphsType
	{
		/// <summary>
		/// Separator is the first member, so it has the underlying value 0 and is what a default or
		/// uninitialized TimeGraphsType holds. Members take implicit sequential values, so
		/// inserting or reordering any entry shifts the numbers of all later ones. Any code that
		/// stores or compares the numeric value would then read a different graph kind. New kinds
		/// are safest appended after DeviceCount.
		/// </summary>
		Separator,

		/// <summary>
		///     The graph is for the Events chart
		/// </summary>
		Events,

		/// <summary>
		///     The graph is for the time chart capture adapter channel regardless of the connected inSSIDer
		/// </summary>
		CaptureAdapterChannel,

		/// <summary>
		///     The graph is for the time chart network signal strength
		/// </summary>
		NetworkSignalStrength,

		/// <summary>
		///     The graph is for the time chart secondary network signal strength
		/// </summary>
		SecondaryNetworkSignalStrength,

		/// <summary>
		///     The graph is for the time chart retries
		/// </summary>
		Retries,

		/// <summary>
		///     The graph is for the time chart signal to noise ratio
		/// </summary>
		SignalNoiseRatio,

		/// <summary>
		///     The graph is for the time chart noise floor
		/// </summary>
		NoiseFloor,

		/// <summary>
		///     The graph for the throughput/Requirements graph
		/// </summary>
		RequirementsGraph,

		/// <summary>
		///     The graph is for time chart client TX retries
		/// </summary>
		ClientTxRetries,

		/// <summary>
		///     The graph is for the time chart AP TX retries
		/// </summary>
		APTxRetries,

		/// <summary>
		///     The graph is for the time chart AP MCS
		/// </summary>
		APTxMCS,

		/// <summary>
		///     The graph is for the time chart client TX MCS
		/// </summary>
		ClientTxMCS,

		/// <summary>
		///     The graph is for the time chart AP TX data rate
		/// </summary>
		APTxDataRate,

		/// <summary>
		///     The graph is for the time chart Client TX data rate
		/// </summary>
		ClientTxDataRate,

		/// <summary>
		///     The graph is for spectrum utilization chart
		/// </summary>
		SpectrumUtilization,

		/// <summary>
		///     The graph is for airtime usage chart
		/// </summary>
		AirtimeUsage,

		/// <summary>
		///     The graph for the snapshot horizontal spectrum water fall view
		/// </summary>
		HorizontalSpectrumWaterfall,

		/// <summary>
		///     The graph is for the time chart AP Signal Strength
		/// </summary>
		APSignalStrength,

		/// <summary>
		/// The graph is for the client's AP signal strength.
		/// </summary>
		ClientAPSignalStrength,

		/// <summary>
		/// The graph is for the client's signal strength.
		/// </summary>
		ClientSignalStrength,

		/// <summary>
		/// The graph is for the time chart Device Count
		/// </summary>
		DeviceCount,

		// The names below are those the 066 time-graph views and services use; they follow
		// DeviceCount so the members above keep their values.
		AccessPoint,
		AdditionalNetwork,
		Airtime,
		AirtimeTimeGraph,
		ApTransmitDataRate,
		ApTransmitMcsIndex,
		Bandwith80plut,
		BandwithLegacy,
		BssidClientCountTimeGraph,
		CaptureNetworkTimeAverage,
		ChannelAirShowSelector,
		ChannelCapacity,
		ChannelCongestionEstimatedDuty,
		ChannelUtilizationTimeGraph,
		ChosenBssidSignalStrength,
		ChosenChannelConnectedApsSignalStrength,
		ChosenChannelConnectedClientsSignalStrength,
		ClientAirtimeTimeGraph,
		ClientCountTimeGraph,
		ClientDataRateTimeGraph,
		ClientSignalTimeGraph,
		ClientTransmitMcsIndex,
		EventsChart,
		Network,
		NetworkAirtimeTimeGraph,
		NetworkCountTimeGraph,
		NetworkSignalUtilizationAverage,
		None,
		ReceiveRateTimeGraph,
		RetryRateTimeGraph,
		SignalTimeGraph,
		SignalToNoise,
		SignalUtilization,
		SpectrumAmplitudeAverage,
		SpectrumDutyCycle,
		SpectrumSignals,
		SpectrumTimeGraph,
		SpectrumUtilizationAverage,
		TrafficLoadAverage,
		TransmitRateTimeGraph,
		Utilization24,
		Utilization24Average,
		VisibleDwellTime
	}
}
