using System;
using System.Linq;
using System.Text;
using RalnoVan.Infrastructure.Enums;

namespace RalnoVan.WiFi.Services
{
  /// <summary>
  /// Turns what is typed into a MAC address text box into the form AA:BB:CC:DD:EE:FF: only hex
  /// digits are kept (at most twelve), upper-cased and paired with colons.
  /// </summary>
  public partial class MacAddressValidator
  {
    private const int MaxHexDigits = 12;

    public string Validate(string input)
    {
      _input = input ?? string.Empty;
      var digits = _input.Where(Uri.IsHexDigit).Take(MaxHexDigits).Select(char.ToUpperInvariant).ToArray();
      var result = new StringBuilder();
      for (int i = 0; i < digits.Length; i++)
      {
        if (i > 0 && i % 2 == 0)
        {
          result.Append(':');
        }
        result.Append(digits[i]);
      }
      return result.ToString();
    }

    /// <summary>
    /// The caret stays behind the same hex digit it followed; after typing it also steps over
    /// the colon that follows a full pair, after a deletion it does not.
    /// </summary>
    public int Validate(string input, int oldCaretIndex, out string validatedString)
    {
      string text = input ?? string.Empty;
      int caret = Math.Max(0, Math.Min(oldCaretIndex, text.Length));
      int digitsBefore = Math.Min(text.Take(caret).Count(Uri.IsHexDigit), MaxHexDigits);
      validatedString = Validate(text);

      int position = digitsBefore == 0 ? 0 : digitsBefore + (digitsBefore - 1) / 2;
      bool deleting = ItsLastInvokedKey == Key.Backspace || ItsLastInvokedKey == Key.Delete;
      if (!deleting && position < validatedString.Length && validatedString[position] == ':')
      {
        position++;
      }
      return position;
    }
  }
}
