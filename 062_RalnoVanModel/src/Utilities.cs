using System;
using System.Globalization;

namespace RalnoVan.Model {
    /// <summary>
    ///     This class is a collection of utilities that are useful at multiple places in the application.
    /// </summary>
    public static class Utilities {
        /// <summary>
        ///     Culture info object that represents the current culture in use.
        /// </summary>
        private static readonly CultureInfo CultureInfo = (CultureInfo) CultureInfo.CurrentCulture.Clone();

        /// <summary>
        ///     Converts a byte array into a string of hexadecimal digits.
        /// </summary>
        /// <param name="ba">Byte array to convert into a string</param>
        /// <returns>A string of hexadecimal digits, dependent on the contents of the array</returns>
        public static string ByteArrayToString(byte[] ba) {
            // BitConverter yields "0A-FF"; dropping the dashes gives "0AFF" in upper case. An
            // empty array gives an empty string.
            string hex = BitConverter.ToString(ba);
            return hex.Replace("-", "");
        }

        /// <summary>
        ///     Returns the string value in a ValueString structure that has an integer that equals the specified value.
        ///     Returns null if none have a matching value.
        /// </summary>
        /// <param name="strings">ValueString structure to scan through</param>
        /// <param name="value">Integer to search for</param>
        /// <returns>String from the structure with the specified index</returns>
        public static string FindValueString(ValueString[] strings, int value) {
            for (int i = 0; i < strings.Length; ++i) {
                // The first entry with a matching value wins; later duplicates are never reached.
                if (!strings[i].Value.Equals(value)) continue;
                return strings[i].String;
            }
            return null;
        }

        /// <summary>
        ///     Determines if the current operating system is XP.
        /// </summary>
        /// <returns>True if XP, false otherwise</returns>
        public static bool IsXp() {
            // Matches 5.1 and 5.2 but not 5.0; any other major version gives false.
            return Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor >= 1;
        }

        /// <summary>
        ///     Converts a string of hexadecimal digits into a byte array.
        /// </summary>
        /// <param name="hex">String to convert</param>
        /// <returns>Byte array with values set based on the string of hexadecimal digits that was passed in.</returns>
        public static byte[] StringToByteArray(string hex) {
            // Two digits per byte: "0AFF" gives 2 bytes. The input must have even length, since an
            // odd length makes the last Substring throw; non-hex characters throw FormatException.
            // Upper and lower case both parse.
            byte[] arr = new byte[hex.Length >> 1];

            for (int i = 0; i < hex.Length; i += 2)
                arr[i >> 1] = Convert.ToByte(hex.Substring(i, 2), 16);

            return arr;
        }

        /// <summary>
        ///     Structure used for matching ints to strings
        /// </summary>
        public struct ValueString {
            /// <summary>
            ///     Value that matches the string
            /// </summary>
            internal readonly int Value;

            /// <summary>
            ///     String that matches the value
            /// </summary>
            internal readonly string String;

            /// <summary>
            ///     Takes a value and string
            /// </summary>
            /// <param name="value">Value associated with the string</param>
            /// <param name="s">String that stores the meaning of a value</param>
            internal ValueString(int value, string s) {
                // Fields are internal and readonly, so entries are built only in this assembly and
                // never change afterwards.
                Value = value;
                String = s;
            }
        }
    }
}
