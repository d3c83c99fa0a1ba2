/*
 * A SizeCappedList of sweeps that raises ClassifiySweepDataAlteredEvent with the added and removed
 * sweeps whenever the base calls ProcessModifiedData.
 */
using System.Collections.Generic;
using RalnoVan.Diagnostics;
using RalnoVan.Model.TimeWindow;
using RalnoVan.WiSpy;

namespace RalnoVan.Model.Classification
{
	public class SizeCappedSweepListWithEvents : SizeCappedList<SweepData>
	{
		public RegisteredEventHandler<TimeWindow.DataWindowDataEventArgs<SweepData>> ClassifiySweepDataAlteredEvent = new RegisteredEventHandler<TimeWindow.DataWindowDataEventArgs<SweepData>>();

		public SizeCappedSweepListWithEvents(int itsSizeCap)
			: base(itsSizeCap)
		{
		}

		/// <summary>
		/// Declared with new, so it hides the base Clear only when called through this type, and it
		/// does nothing beyond forwarding.
		/// </summary>
		public new void Clear()
		{
			base.Clear();
		}

		protected override void ProcessModifiedData(List<SweepData> added, List<SweepData> removed)
		{
			ClassifiySweepDataAlteredEvent.Raise(this, new TimeWindow.DataWindowDataEventArgs<SweepData>(added, removed, 0));
		}
	}
}
