/*
 * Maps the first three bytes of a MAC address to a vendor name, using a table read from an
 * embedded text resource. The dictionary starts empty, so LoadFromOui must run before GetVendor
 * can find anything. LoadFromOui reads the resource line by line and matches each line against a
 * regex. It uses the regex's named group as the key and the trimmed text after a marker string as
 * the vendor. GetVendor builds its key by formatting the three bytes with one format string and
 * joining them with a separator string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Reflection;
using App.Wifi;
using MacAddress = RalnoVan.WiFi.Models.MacAddress;
using log4net;
using log4net.Config;

namespace RalnoVan.Model.Wifi
{
    public sealed class AdapterVendors
    {
        #region Logging
        private static ILog _logger;
        #endregion

        private Dictionary<string, string> _dict = new Dictionary<string, string>();

        public AdapterVendors() { }

        #region "Properties"
        static ILog _MyLogger()
        {
            if (_logger == null)
            {
                XmlConfigurator.Configure();
                _logger = LogManager.GetLogger(EmbeddedResources.GetString(2017));
            }
            return _logger;
        } 
        #endregion

        public string GetVendor(MacAddress mac)
        {
            string cleanMac = string.Concat(new [] {mac[0].ToString(EmbeddedResources.GetString(2046)), EmbeddedResources.GetString(1382), mac[1].ToString(EmbeddedResources.GetString(2046)), EmbeddedResources.GetString(1382), mac[2].ToString(EmbeddedResources.GetString(2046))});
            string vendor;
            // Unknown prefixes, and every lookup made before LoadFromOui, return string.Empty
            // rather than null.
            if (!_dict.TryGetValue(cleanMac, out vendor)) { vendor = string.Empty; }
            return vendor;
        }

        public void LoadFromOui()
        {
            // A fresh dictionary makes a second call reload the table rather than merge into the
            // old one.
            _dict = new Dictionary<string, string>();
            var rx = new Regex(EmbeddedResources.GetString(2051), RegexOptions.Compiled);
            var asm = Assembly.GetExecutingAssembly();
            using (var sr = new System.IO.StreamReader(asm.GetManifestResourceStream(EmbeddedResources.GetString(2227))))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (string.IsNullOrEmpty(line)) continue;
                    Match m = rx.Match(line);
                    if (!m.Success) continue;
                    // If the marker is absent, IndexOf returns -1, so idx becomes the marker
                    // length minus one.
                    int idx = line.IndexOf(EmbeddedResources.GetString(2282)) + EmbeddedResources.GetString(2282).Length;
                    string vendorLong = line.Substring(idx).Trim();
                    string OUI = m.Groups[EmbeddedResources.GetString(1213)].ToString();
                    // Only the first line for a given key is kept. Later duplicates are skipped,
                    // so Add never throws on them.
                    if (_dict.ContainsKey(OUI)) continue;
                    _dict.Add(OUI, vendorLong);
                }
            }
        }
    }
}
