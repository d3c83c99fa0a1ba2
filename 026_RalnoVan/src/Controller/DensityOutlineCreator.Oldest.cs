using System.Collections.Generic;

namespace RalnoVan.Controller {
	/// <summary>
	/// The outline under the oldest outline view's names: MyAmplitudes is the outline's RSSI at each
	/// step (ItsStepData), MyDensities the density of the densest window there, which the view draws
	/// the outline's colours from (and zeroes where it clips a point to the noise floor gap). The older
	/// classifier controller sets the noise floor as MyNoiseFloor and outlines a whole map.
	/// </summary>
	public partial class DensityOutlineCreator {
		private readonly List<float> _densities = new List<float>();

		public List<int> MyAmplitudes {
			get { return ItsStepData; }
		}

		public List<float> MyDensities {
			get { return _densities; }
		}

		/// <summary>The noise floor under the older classifier controller's name.</summary>
		public int MyNoiseFloor {
			get { return ItsNoiseFloor; }
			set { ItsNoiseFloor = value; }
		}

		/// <summary>The outline over the whole height of the map (the older classifier controller's call).</summary>
		public void CalculateOutline(float[,] densityModel) {
			CalculateOutline(densityModel, densityModel.GetLength(1));
		}
	}
}
