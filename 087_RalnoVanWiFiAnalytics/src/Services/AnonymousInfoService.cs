using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFiAnalytics.Services
{
    [Export(typeof(IAnonymousInfoService))]
    public partial class AnonymousInfoService : IAnonymousInfoService
    {
        /// <summary>
        /// Base names of the lists. Each is read from a local file first, then from the embedded
        /// resource "RalnoVan.WiFiAnalytics.{name}.txt".
        /// </summary>
        private const string ssidVariable = "AnonymousSSID";
        private const string userVariable = "AnonymousUsers";
        private const string orgVariable = "AnonymousOrgs";

        private Random rand;
        private List<string> ssids;
        private List<string> users;
        private List<string> orgs;

        [ImportingConstructor]
        public AnonymousInfoService()
        {
        }

        /// <summary>
        /// Must run before any Get or Anonymize call, since those methods dereference the lists and
        /// the Random set up here.
        /// </summary>
        public void Initialize()
        {
            this.rand = new Random();
            this.ssids = new List<string>();
            this.users = new List<string>();
            this.orgs = new List<string>();
            this.Copy(AnonymousInfoService.ssidVariable, this.ssids);
            this.Copy(AnonymousInfoService.userVariable, this.users);
            this.Copy(AnonymousInfoService.orgVariable, this.orgs);
        }

        /// <summary>
        /// Parses the Variable text files and copies the data into a list.
        /// </summary>
        /// <param name="fileName">Match to Variable variable.</param>
        /// <param name="resultsBuffer">The buffer to copy the results to.</param>
        private void Copy(string fileName, List<string> resultsBuffer)
        {
            StreamReader reader;
            StreamWriter writer;
            List<string> results = resultsBuffer;

            // When the local file is missing but the embedded resource exists, the writer copies
            // each kept line to the local path, so later runs read the local file.
            this.Initialize(fileName, out reader, out writer);

            try
            {
                // Blank lines are neither copied nor added. A missing file and resource leaves the
                // list empty, and the Get methods then return an empty string.
                string line = (reader != null) ? reader.ReadLine() : null;

                while(true)
                {
                    if (line == null)
                    {
                        break;
                    }

                    if (!line.IsNullOrEmpty())
                    {
                        if (writer != null)
                        {
                            writer.WriteLine(line);
                        }

                        results.Add(line);
                    }

                    line = reader.ReadLine();
                }
            }
            catch (IOException ioException)
            {
                string message = "Exception while trying to parse and copy the {0} file: {1}";

                RalnoVan.UnilyticsLogger.Logger.Err(message, fileName, RalnoVan.Infrastructure.LoggingUtility.GetDetailErrorMessage(ioException));
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        #region Create the local FileStream and StreamReader
        /// <summary>
        /// Prepares streams from a file, either local (an Anonymity Variable) or Embedded resource (Default Variable list)
        /// </summary>
        /// <param name="fileName">Match to Anonymity Variable</param>
        /// <param name="reader">Stream reader of the file</param>
        /// <param name="writer">Stream writer for local version of the file</param>
        private void Initialize(string fileName, out StreamReader reader, out StreamWriter writer)
        {
            reader = null;
            writer = null;

            if (fileName.IsNullOrEmpty())
            {
                return;
            }

            string filePath = this.GetPath(fileName);

            // An existing local file always wins over the embedded default.
            if(File.Exists(filePath))
            {
                reader = new StreamReader(filePath);
                return;
            }

            string resourceName = string.Format("RalnoVan.WiFiAnalytics.{0}.txt", fileName);
            var stream = Assembly.GetAssembly(typeof(AnonymousInfoService)).GetManifestResourceStream(resourceName);

            reader = (stream != null) ? new StreamReader(stream) : null;

            if(reader != null)
            {
                // Overwrites any file at filePath, but this line is only reached when File.Exists
                // returned false above.
                writer = new StreamWriter(filePath);
            }
        }
        #endregion

        #region IAnonymousInfoService
        /// <summary>
        /// Takes a ssid, runs a hash algorithm, then uses the result as an index into the anonymous SSID list.
        /// </summary>
        /// <param name="ssid"></param>
        /// <returns>An anonymous ssid.</returns>
        public string GetAnonymousSSID(string ssid)
        {
            if (this.ssids.IsNullOrEmpty())
            {
                return string.Empty;
            }

            // The hash is computed without String.GetHashCode, so the same SSID maps to the same
            // substitute on every platform and every run.
            var seed = this.GetStringHashCode(ssid);

            return this.ssids[(int)(seed % this.ssids.Count)];
        }

        /// <summary>
        /// Gets a random company name from the anonymous organizations list.
        /// </summary>
        /// <returns>An anonymous company.</returns>
        public string GetRandomOrg()
        {
            if (this.orgs.IsNullOrEmpty())
            {
                return string.Empty;
            }

            // Random.Next(n) returns 0..n-1, so the index is always in range for a non-empty list.
            var seed = this.rand.Next(this.orgs.Count);

            return this.orgs[seed];
        }

        /// <summary>
        /// Returns a random user name from the anonymous users list.
        /// </summary>
        /// <returns></returns>
        public string GetRandomUser()
        {
            if (this.users.IsNullOrEmpty())
            {
                return string.Empty;
            }

            var seed = this.rand.Next(this.users.Count);

            return this.users[seed];
        }

        /// <summary>
        /// Changes the last 3 bytes of a mac address to be something different.
        /// </summary>
        /// <param name="macAddressBytes">Mac Address being masked.</param>
        public void AnonymizeLastThreeAddressBytes(byte[] macAddressBytes)
        {
            uint seed;
            byte[] seedBytes;

            // Only 6-byte addresses are accepted. The first three bytes are never changed.
            if (macAddressBytes == null || macAddressBytes.Length != 6)
            {
                throw new ArgumentOutOfRangeException("macAddressBytes", "MAC Addresses Must be 6 Bytes long");
            }

            byte[] refBytes = new byte[3]; // this will hold the last 3 bytes of macAddress 
            Array.Copy(macAddressBytes, 3, refBytes, 0, 3);
            // Reversed so that byte 5 becomes the highest byte of the packed value. For example,
            // bytes 0xAA,0xBB,0xCC at positions 3..5 give 0xCCBBAA.
            Array.Reverse(refBytes);

            uint bytesHash = this.GetStringHashCode(refBytes);
            // The number is hashed again through its decimal text.
            seed = this.GetStringHashCode(bytesHash.ToString());

            // The modulo limits the value to 0..998, so the first output byte is always 0 and only
            // the last two bytes vary. For example, 998 gives 00 03 E6.
            seedBytes = this.ReverseNetworkByteOrder(seed % 999);

            macAddressBytes[3] = seedBytes[0];
            macAddressBytes[4] = seedBytes[1];
            macAddressBytes[5] = seedBytes[2];
        }
        #endregion

        #region OS/Architecture-independent String.GetHashCode()
        private uint GetStringHashCode(string str)
        {
            return this.StringXORHash(str);
        }

        /// <summary>
        /// Packs the bytes big-endian into a uint. Any bytes beyond four shift out, so only the
        /// last four count.
        /// </summary>
        private uint GetStringHashCode(byte[] bytes)
        {
            byte[] _bytes;
            int i = 0;
            uint hash = 0;

            _bytes = bytes;
            while (i < _bytes.Length)
            {
                byte charAt = _bytes[i];

                hash = hash << 8;
                hash = hash | charAt;

                i += 1;
            }

            return hash;
        }

        private byte[] ReverseNetworkByteOrder(uint value)
        {
            byte[] bytes = new byte[3];

            // Writes the lowest three bytes of value, most significant first. Higher bits are
            // dropped.
            for (int loop = 2; loop >= 0; loop--)
            {
                bytes[loop] = (byte)(value & 0xFF);
                value = value >> 8;
            }

            return bytes;
        }

        /// <summary>
        /// DJB2-style hash: start at 5381, then for each char multiply by 33 and XOR. Overflow
        /// wraps, because uint arithmetic is unchecked by default. For example, "A" (65) gives
        /// 5381*33 ^ 65 = 177573 ^ 65 = 177636.
        /// </summary>
        private uint StringXORHash(string str)
        {
            char[] chars;
            chars = str.ToCharArray();

            uint hash = 5381;

            for (int i = 0; i < chars.Length; i++)
            {
                char charAt = chars[i];

                // Only the low 9 bits of each char are used, so chars that differ only above bit 8
                // hash the same.
                int lowBits = charAt & 0x01FF;
                hash *= 33;
                hash = hash ^ (uint)lowBits;
            }

            return hash;
        }
        #endregion
    }
}
