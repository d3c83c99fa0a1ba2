using System.Drawing;
using System.Drawing.Drawing2D;
using RalnoVan.Chrome;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The colour the density view (026 DensityView) gives a cell: its count within the step's
	/// sweep count, mapped onto the colour scheme's key colours (031 ColorCalculator).
	/// </summary>
	public class DensityColourTests
	{
		[Fact]
		public void ACellOfAStepWithNoSweepsGetsTheLastKeyColour()
		{
			var keyColors = new ColorBlend(3)
			{
				Colors = new[] { Color.Blue, Color.Lime, Color.Red },
				Positions = new[] { 0f, 0.5f, 1f }
			};

			// The step's peak cell counts one while the step holds no sweeps: the range is 0 to 0.
			Assert.Equal(Color.Red.ToArgb(), ColorCalculator.GetColorUsingAlgorithm(1f, 0f, 0f, keyColors).ToArgb());
		}
	}
}
