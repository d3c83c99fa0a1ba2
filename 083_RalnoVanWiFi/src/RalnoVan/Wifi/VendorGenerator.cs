/*
 * Looks up a MAC address's vendor name from its first three bytes. A static dictionary is filled
 * lazily from an embedded text resource on the first GetVendor call, and every caller shares it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Wifi
{
    public sealed class VendorGenerator
    {
        private static Dictionary<string, string> _itsMacToVendor;

        public VendorGenerator()
        {}

        public static string GetVendor(MacAddress mac)
        {
            if (_itsMacToVendor == null) LoadList();
            // The "x" format is lowercase with no zero padding, so bytes 00-1A-0B give the key
            // "0:1a:b". Keys read from the file only match when they are written in that same
            // form.
            string key = mac[0].ToString("x") + ":" + mac[1].ToString("x") + ":" + mac[2].ToString("x");

            string value;
            if (!_itsMacToVendor.TryGetValue(key, out value))
            {
                // An unknown prefix returns an empty string, never null.
                value = string.Empty;
            }

            return value;
        }

        private static void LoadList()
        {
            _itsMacToVendor = new Dictionary<string, string>();
            Regex myRegEx = new Regex(Resources.HexRegex, RegexOptions.Compiled);

            Assembly asm = Assembly.GetExecutingAssembly();

            if (asm != null)
            {
            	StreamReader reader = new StreamReader(asm.GetManifestResourceStream(Resources.ResourcesOuiTxt));
                try
                {
                    string streamReader;

                    while ((streamReader = reader.ReadLine()) != null)
                    {
                        if (string.IsNullOrEmpty(streamReader))
                            continue;

                        System.Text.RegularExpressions.Match match = myRegEx.Match(streamReader);
                        if (!match.Success)
                            continue;

                        // The vendor name is the trimmed text that follows the first HexKeyword on
                        // the line.
                        int sep = (streamReader.IndexOf(Resources.HexKeyword) + Resources.HexKeyword.Length);
                        string vendor = streamReader.Substring(sep).Trim();
                        string vendorId = match.Groups[Resources.HexRegexIdentifier].ToString();

                        // When an id appears more than once, the first line in the file wins.
                        if (!_itsMacToVendor.ContainsKey(vendorId))
                            _itsMacToVendor.Add(vendorId, vendor);
                    }
                }
                finally
                {
                    // The reader is closed even if parsing throws.
                    reader.Close();
                }
            }
        }
    }
}
