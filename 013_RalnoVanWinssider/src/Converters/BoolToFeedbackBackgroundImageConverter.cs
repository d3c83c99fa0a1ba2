/*
 * WPF value converter, declared by its ValueConversion attribute as bool to string, holding the
 * pack URIs of two background images.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Resources;

namespace RalnoVan.Winssider.Converters
{
	[ValueConversion(typeof(bool), typeof(string))]
	public partial class BoolToFeedbackBackgroundImageConverter : IValueConverter
	{
		#region Fields
        /// <summary>
        /// Both pack URIs resolve inside the assembly named before ';component'.
        /// </summary>
        private const string HAPPY_BG_IMAGE_PATH = "pack://application:,,,/RalnoVan.Winssider.Office;component//Resources/Images/happy.png";
        private const string ANGRY_BG_IMAGE_PATH = "pack://application:,,,/RalnoVan.Winssider.Office;component//Resources/Images/rage.png";
		#endregion	
	}
}
