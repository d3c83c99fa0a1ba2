/*
 * For each step of a density model, finds the 13-bucket RSSI window above the noise floor plus gap
 * that holds the most density, sliding a running sum upward instead of re-adding each window. The
 * index just below the best window goes into ItsStepData and its sum into MyDensities. Both lists
 * are cleared at the start of each call, and ItsMaxDensity keeps the largest sum over all steps.
 * ItsNoiseFloor must be set before calling.
 */
using System.Collections.Generic;
using RalnoVan.Diagnostics;
using RalnoVan.Settings;

namespace RalnoVan.Controller {
	public partial class DensityOutlineCreator {
		private const int MAX_NOISE_FLOOR = 4096;

		public DensityOutlineCreator() {
			ItsLogger = new Logger(this);
			ItsStepData = new List<int>();
		}

		private Logger ItsLogger { get; set; }

		public float ItsMaxDensity { get; private set; }

		public int ItsNoiseFloor { get; set; }

		public int ItsNoiseFloorGap { get; set; }

		public List<int> ItsStepData { get; set; }

		/// <summary>
		/// Calculates the outline along the steps of densityModel.
		/// </summary>
		public void CalculateOutline(float[,] densityModel, int dataCeiling) {
			ItsMaxDensity = 0;
			ItsNoiseFloorGap = Settings.Settings.OutlineNoiseFloorGap;
			ItsStepData.Clear();
			MyDensities.Clear();

			for (var step = 0; step < densityModel.GetLength(0); ++step) {
				float currentRssiDensityWindow = 0;
				float maxWindow = 0;
				int maxWindowNoiseFloor = ItsNoiseFloor + ItsNoiseFloorGap;

				const int windowHalfWidth = 6;
				// Ceiling of 6.5 is 7, the distance from a window's center to the bucket just
				// below it.
				int windowStartOffset = (int) System.Math.Ceiling(windowHalfWidth + 0.5);
				int windowApex = ItsNoiseFloor + ItsNoiseFloorGap;

				// The first window covers buckets apex+1 through apex+13; an out-of-range index
				// logs and ends the whole calculation, keeping earlier steps' results.
				for (var rssi = 1; rssi <= 2 * windowHalfWidth + 1; ++rssi)
					try {
						currentRssiDensityWindow += densityModel[step, windowApex + rssi];
					} catch (System.IndexOutOfRangeException e) {
						ItsLogger.Warn(e.ToString());

						return;
					}

				// we start with the test case, it may or may not win after we move our window
				maxWindow = currentRssiDensityWindow;

				// Total length divided by the step count is the RSSI dimension; the ceiling is
				// pulled down so the window's top stays inside it.
				var dataCeilingLimit = (int)(densityModel.Length / densityModel.GetLength(0));
				if (dataCeiling + windowHalfWidth > dataCeilingLimit)
					dataCeiling = dataCeilingLimit - windowHalfWidth;

				// Each move drops the bucket just below the window and adds the new top one,
				// keeping the sum over 13 buckets.
				for (var rssi = windowApex + 1 + windowStartOffset; rssi < dataCeiling - windowStartOffset; ++rssi) {
					currentRssiDensityWindow -= densityModel[step, rssi - windowHalfWidth - 1]; // subtract off the previous bucket
					currentRssiDensityWindow += densityModel[step, rssi + windowHalfWidth]; // add on the next one

					if (currentRssiDensityWindow > maxWindow) {
						maxWindow = currentRssiDensityWindow;
						maxWindowNoiseFloor = rssi - windowStartOffset;
					}
				}


				try {
					ItsStepData.Add(maxWindowNoiseFloor);
					MyDensities.Add(maxWindow);
				} catch (System.IndexOutOfRangeException e) {
					ItsLogger.Warn(e.ToString());
					return;
				}

				if (ItsMaxDensity < maxWindow)
					ItsMaxDensity = maxWindow;

			}
		}
	}
}
