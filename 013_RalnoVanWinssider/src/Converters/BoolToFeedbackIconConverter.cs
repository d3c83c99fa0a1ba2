/*
 * WPF value converter, declared as bool to string, holding the pack URIs of two face icons,
 * smile.png and frown.png.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Resources;

namespace RalnoVan.Winssider.Converters
{
	[ValueConversion(typeof(bool), typeof(string))]
	public partial class BoolToFeedbackIconConverter : IValueConverter
	{
		#region Fields
        /// <summary>
        /// Both URIs point inside the assembly named before ';component'.
        /// </summary>
        private const string HAPPY_FACE_IMG_PATH = "pack://application:,,,/RalnoVan.Winssider.Office;component//Resources/Images/smile.png";
        private const string ANGRY_FACE_IMG_PATH = "pack://application:,,,/RalnoVan.Winssider.Office;component//Resources/Images/frown.png";
		#endregion	
	}
}
