/*
 * Builds a display label for a captured frame from a multi-binding of two values: a numeric frame
 * code and an optional EapResponseCodes value. A fixed switch maps known codes to text. The three
 * EAP codes append the name of the EAP value. Any other code goes to
 * ConvertUnknownFrameTypeToString, which either splits the code into two hex-derived numbers or
 * prints it as it is. Converting back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
  [ValueConversion(typeof(string), typeof(string))]
  public class FrameSubtypeToStringConverter : IMultiValueConverter
  {
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // A null frame code yields an empty label before the second value is read.
      if (values[0] == null)
        return string.Empty;

      string SubType = null;

      // The EAP value is read only when it is bound and set. It is used only by the three EAP
      // cases below; when it is missing, SubType stays null and the label ends with the dash and a
      // space.
      if (values[1] != null && values[1] != DependencyProperty.UnsetValue)
      {
        var eapType = (EapResponseCodes)values[1];
        SubType = eapType.ToString();
      }

      // UnsetValue must be caught before the cast below, which would throw on it.
      if (values[0] == DependencyProperty.UnsetValue)
        return string.Empty;

      // The bound value must be boxed as exactly uint; any other integer type fails the unboxing.
      var val = (uint)values[0];

      switch (val)
      {
        case 0:
          return "Assoc. Request";

        case 16:
          return "Assoc. Response";

        case 32:
          return "Reassoc. Request";

        case 48:
          return "Reassoc. Response";

        case 64:
          return "Probe Request";

        case 80:
          return "Probe Response";

        case 128:
          return "Beacon";

        case 148:
          return "Block Ack";

        case 132:
          return "Block Ack Request";

        case 160:
          return "Disassociation";

        case 176:
          return "Authentication";

        case 192:
          return "Deauthentication";

        case 208:
          return "Action";

        case 224:
          return "Action No Ack";

        case 228:
          return "CF End";

        case 72:
          return "Null";

        case 164:
          return "PS Poll";

        case 180:
          return "Request to Send";

        case 196:
          return "Clear to Send";

        case 212:
          return "Ack";

        case 65288:
          return "Inferred Data";

        case 8:
          return "Data";

        case 136:
          return "QoS Data";

        case 200:
          return "QoS Null";

        // * -----------------------------------------------
        // *	Spectrum Management Action Frames
        // * -----------------------------------------------

        case 720:
          return "Spectrum Power Req";

        case 976:
          return "Spectrum Power Report";

        case 1232:
          return "Channel Switch Announce";

        // * -----------------------------------------------
        // *	QoS Management Action Frames
        // * -----------------------------------------------

        case 65744:
          return "QoS Add TS Request";
        case 66000:
          return "QoS Add TS Response";
        case 66256:
          return "QoS Delete TS";
        case 66512:
          return "QoS Schedule";
        case 66768:
          return "QoS Map Configure";

        // * -----------------------------------------------
        // *	Block Ack Action Frames
        // * -----------------------------------------------

        case 197072:
          return "Add Block Ack Resp";

        case 197328:
          return "Delete Block Ack Resp";

        case 196816:
          return "Add Block Ack Req";

        // * -----------------------------------------------
        // *	Radio Resource (802.11k) Action Frames
        // * -----------------------------------------------

        case 328912:
          return "Neighbor Report Req";

        case 329168:
          return "Neighbor Report Resp";

        // * -----------------------------------------------
        // *	"802.11ac Action Frames"
        // * -----------------------------------------------

        case 84:
          return "VHT NDP Announce";

        case 1376480:
          return "VHT Beamforming";

        case 459216:
          return "HT SM Power Save";

        case 62600:
          return "Handshake #4";

        case 62344:
          return "Handshake #3";

        case 62088:
          return "Handshake #2";

        case 61832:
          return "Handshake #1";

        // * -----------------------------------------------
        // *	EAP Action Frames
        // * -----------------------------------------------

        case 64136:
          return "EAP - " + SubType;

        case 64392:
          return "EAP-TLS - " + SubType;

        case 64648:
          return "EAP-PEAP - " + SubType;

        // Codes not listed above get a generated label, including codes that share the Action or
        // Action No Ack low byte.
        default:
          return ConvertUnknownFrameTypeToString(val);
      }
    }

    /// <summary>
    /// Only codes whose lowest byte is 208 or 224 (the values of the plain Action and Action No Ack
    /// cases) are split. They are written as hex and padded to at least six digits; the first two
    /// digits become the category and the next two the action. Example: 0x0102D0 gives "102D0",
    /// padded to "0102D0", so category 0x01 is 1 and action 0x02 is 2, returning "Action 1,2".
    /// </summary>
    public string ConvertUnknownFrameTypeToString(uint frameType)
    {
      string hexFrameType = null;

      if ((frameType & 0xFF) == 208u)
      {
        hexFrameType = frameType.ToString("X");
      }

      if ((frameType & 0xFF) == 224u)
      {
        hexFrameType = frameType.ToString("X");
      }

      if (hexFrameType != null)
      {
        // Padding puts the two fields at fixed places for short codes; a code with more than six
        // hex digits is not padded, and its fields then come from its leading digits.
        if (hexFrameType.Length < 6)
        {
          hexFrameType = hexFrameType.PadLeft(6, '0');
        }

        uint categoryId = System.Convert.ToUInt32(hexFrameType.Substring(0, 2), 16);
        uint actionCode = System.Convert.ToUInt32(hexFrameType.Substring(2, 2), 16);

        return string.Format("Action {0},{1}", categoryId, actionCode);
      }

      // Any other code is shown as its decimal value, so 4 gives "Frame 4".
      return string.Format("Frame {0}", frameType);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
