using System;
using System.Globalization;

namespace RalnoVan.Winssider.Converters
{
	public partial class BoolToFeedbackIconConverter
	{
		/// <summary>
		/// True gives the happy face icon's path; false (or no flag) the angry one.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool flag && flag ? HAPPY_FACE_IMG_PATH : ANGRY_FACE_IMG_PATH;
		}

		/// <summary>
		/// One way only: a path is never turned back into the flag.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
