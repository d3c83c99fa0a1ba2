/*
 * Builds framed control messages: a JSON body prefixed by a three-byte header. The "XXX"
 * placeholder reserves that header in the ASCII output, and the bytes are then overwritten with
 * the type code and payload length.
 */
using System;
using System.Text;

using RalnoVan.Throughput.Enums;

namespace RalnoVan.Throughput.Helpers
{
    internal static class NetworkDiagnosticTestMessageHelper
    {
        internal static byte[] MakeNetworkDiagnosticTestMessage(NetworkDiagnosticTestMessages type, string msg)
        {
            var sendMessage = "XXX{ \"msg\": \"" + msg + "\" } ";
            var sendMessageBytes = Encoding.ASCII.GetBytes(sendMessage);
            // The length excludes the header, so msg "abc" gives a 17-byte body, 20 bytes in all,
            // and header bytes 0x00 then 0x11.
            var sendMessageLength = sendMessageBytes.Length - 3;

            sendMessageBytes[0] = Convert.ToByte(type);
            // Big-endian length split: the high byte goes first, then the low byte.
            sendMessageBytes[1] = Convert.ToByte((sendMessageLength >> 8) & 0xFF);
            sendMessageBytes[2] = Convert.ToByte((sendMessageLength >> 0) & 0xFF);

            return sendMessageBytes;
        }

        internal static byte[] MakeLoginMesssage(NetworkDiagnosticTestTypes desiredTests)
        {
            // The tests field is the flag value ORed with 16, so upload plus download (6) gives
            // "22".
            var sendMessage = "XXX { \"msg\": \"v3.5.5\", \"tests\": \"" + ((int)desiredTests | 16).ToString() + "\" }";
            var sendMessageBytes = Encoding.ASCII.GetBytes(sendMessage);

            sendMessageBytes[0] = Convert.ToByte(NetworkDiagnosticTestMessages.MessageExtendedLogin);
            sendMessageBytes[1] = Convert.ToByte(0);
            // Only one length byte is set, and the high byte is fixed at zero.
            sendMessageBytes[2] = Convert.ToByte(sendMessage.Length - 3);
            
            return sendMessageBytes;
        }
    }
}
