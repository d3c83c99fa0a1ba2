/*
 * A data holder for one legend entry: a display name and a color paired with the access point it
 * represents. The constructor sets all three, and each stays writable afterward.
 */
namespace RalnoVan.View
{
	using System.Windows.Media;
	using RalnoVan.ViewModel;
	using RalnoVan.WiFi.Interfaces;
	

	public class DataOverTimeLegendItem
	{
		private string _name;
		private Color _color;
		private IAccessPoint _accessPoint;
		public string ItsName
		{
			get => _name;
			set => _name = value;
		}
		
		public Color ItsColor
		{
			get => _color;
			set => _color = value;
		}
		
		public IAccessPoint ItsAccessPoint
		{
			get => _accessPoint;
			set => _accessPoint = value;
		}
		
		public DataOverTimeLegendItem(string name, Color color, IAccessPoint ap)
		{
            ItsName = name;
            ItsColor = color;
            ItsAccessPoint = ap;
		}
		
	}
	
}
