using System;
using System.Windows.Media;

namespace RalnoVan.WiFi
{
	/// <summary>
	/// The theme palette by name. The four named colours are the signal scale the graph colour
	/// services and the Mac colour factory use, in the same order (great, good, medium, low).
	/// </summary>
	public static class ColorThemer
	{
		public static Color GetColorByName(ColorNameEnum name)
		{
			switch (name)
			{
				case ColorNameEnum.Spinach1: return Color.FromRgb(38, 127, 0);
				case ColorNameEnum.Spinach2: return Color.FromRgb(52, 173, 0);
				case ColorNameEnum.Orange: return Color.FromRgb(255, 136, 0);
				case ColorNameEnum.Red3: return Color.FromRgb(237, 101, 101);
				default: throw new ArgumentOutOfRangeException("name", name, "No colour of this name.");
			}
		}
	}
}
