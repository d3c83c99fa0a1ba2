using RalnoVan.Infrastructure.Interfaces;
using Key = System.Windows.Input.Key;

namespace RalnoVan.Infrastructure.Windows.UI
{
	/// <summary>
	/// The older names a text box calls its <see cref="IValidator"/> by.
	/// </summary>
	public static class ValidatorOlderNames
	{
		/// <summary>
		/// Validate with the validated text passed by reference: the same as the out form.
		/// </summary>
		public static int Validate(this IValidator validator, string input, int oldCaretIndex, ref string validatedString)
		{
			return validator.Validate(input, oldCaretIndex, out validatedString);
		}

		/// <summary>
		/// Hands the validator the key the text box saw (its <see cref="IValidator.ItsLastInvokedKey"/>): the deletions
		/// and C it reacts to, any other key as None.
		/// </summary>
		public static void NextRangeMarker(this IValidator validator, Key key)
		{
			validator.ItsLastInvokedKey = key == Key.Back ? Enums.Key.Backspace
				: key == Key.Delete ? Enums.Key.Delete
				: key == Key.C ? Enums.Key.C
				: Enums.Key.None;
		}
	}
}
