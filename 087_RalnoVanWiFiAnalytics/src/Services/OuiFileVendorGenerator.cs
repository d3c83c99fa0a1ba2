/*
 * Maps MAC addresses to hardware vendor names using tables built from an OUI text listing. The
 * first Initialize call in the process runs under a static lock. It creates three static
 * dictionaries keyed by prefixes placed in the top bits of a 48-bit value, for 24-, 28- and 36-bit
 * blocks, and seeds the 24-bit table with built-in special addresses. It then reads the listing
 * from an embedded resource, or from a local copy under the app-data path when the resource is
 * missing, and copies each non-blank line of the resource to that local copy. GetVendor tries the
 * shortest prefix first and a whole-address match last, and GetVendorAppendedMac turns the result
 * into a short label.
 */
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFiAnalytics.Services
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using RalnoVan.Infrastructure.Helpers;
  using RalnoVan.WiFi.Core.Interfaces;
  using RalnoVan.WiFi.Models;

  /// <summary>
  /// Exported through MEF as IVendorGenerator; instances share the static tables, so only the first
  /// Initialize in the process reads the listing.
  /// </summary>
  [SuppressMessage(
      "Microsoft.Maintainability",
      "CA1506:AvoidExcessiveClassCoupling",
      Justification = "The methods in this class both primarily deal with the IEEE oui file")]
  [Export(
      typeof(IVendorGenerator))]
  public class OuiFileVendorGenerator : IVendorGenerator
  {
    private const string AppName = "RalnoVan-OUI";
    /// <summary>
    /// Keys are prefixes shifted into the top bits of 48, e.g. 00:00:0C becomes 0x00000C000000;
    /// this table also holds whole-address keys for the built-in special addresses, and being
    /// non-null marks the tables as built.
    /// </summary>
    private static Dictionary<ulong, string> ouiTable = null;
    /// <summary>
    /// 28-bit blocks: seven hex digits shifted left by 20.
    /// </summary>
    private static Dictionary<ulong, string> ouiTable28 = null;
    /// <summary>
    /// 36-bit blocks: nine hex digits shifted left by 12.
    /// </summary>
    private static Dictionary<ulong, string> ouiTable36 = null;
    /// <summary>
    /// True only when the embedded resource was found, which lets FillOuiTable overwrite the local
    /// copy with it.
    /// </summary>
    private static bool canRewriteLocalFile = false;
    private static readonly object tablesLock = new object();

    /// <summary>
    /// Read as the fallback source and opened as the copy target.
    /// </summary>
    private string localOuiFile;
    private const string OuiFilename = "RalnoVan.WiFiAnalytics.oui.txt";
    /// <summary>
    /// Separators for cutting a vendor name down to its first word in GetVendorAppendedMac.
    /// </summary>
    private readonly char[] splitChar;

    [SuppressMessage(
        "Microsoft.Reliability",
        "CA2000:DisposeObjectsBeforeLosingScope",
        Justification = "Exceptions are handled by Logging, not app crashing. " +
        "Also, memory is quite small, and this only runs once on initialization.")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1720",
        Justification = "Generated for a double. New class, so adding new names.")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1725",
        Justification = "Generated for a double. New class, so adding new names.")]
    [ImportingConstructor]
    public OuiFileVendorGenerator()
    {
      this.splitChar = new[] { ' ', '\t' };
    }

    public void Initialize()
    {
      // The tables are filled by one caller at a time; a lookup waits until they are full.
      lock (tablesLock)
      {
        // Checked inside the lock, so a caller that waited for another thread's load returns at
        // once and sees fully built tables.
        if (ouiTable != null)
        {
          return;
        }

        // Create the tables and add the well-known special addresses.
        this.CreateOuiTables();

        // Use the embedded resource, or the local copy when the resource is missing.
        this.FillOuiTable(this.GetLatestLocalOuiFile());
      }
    }

    /// <summary>
    /// Returns the name of the vendor for the given mac address.
    /// </summary>
    /// <param name="mac">The mac address to lookup</param>
    /// <returns>The name of the hardware vendor for this object</returns>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "Because we can only live with having something out here.")]
    public string GetVendor(IMacAddress mac)
    {
      // Runs on every lookup; after the first load it only takes the lock and finds the tables
      // already built.
      this.Initialize();

      ulong target = mac.ItsUlongValue;
      var vendor = string.Empty;

      if (mac.IsMacRandomized)
      {
        // For a randomized address, clear the 0x02 bit of the top byte, the locally administered
        // bit of the first octet under IEEE 802, so DA:... is looked up as D8:...; if no block
        // matches, the unmodified address is tried below.
        var targetConceal = target & 0xFDFFFFFFFFFF;

        // Check the 24-bit block.
        if (ouiTable.TryGetValue(targetConceal & 0xFFFFFF000000, out vendor))
        {
          return vendor;
        }

        // Check the 28-bit block.
        if (ouiTable28.TryGetValue(targetConceal & 0xFFFFFFF00000, out vendor))
        {
          return vendor;
        }

        // Check the 36-bit block.
        if (ouiTable36.TryGetValue(targetConceal & 0xFFFFFFFFF000, out vendor))
        {
          return vendor;
        }
      }

      // TryGetValue sets returnKey to null on a miss, hence the explicit string.Empty at the end;
      // because shorter blocks are tried first, a 24-bit entry wins over a 28- or 36-bit entry
      // sharing its first 24 bits.
      var returnKey = string.Empty;

      // First, the first 24 bits of MAC.
      if (ouiTable.TryGetValue(target & 0xFFFFFF000000, out returnKey))
      {
        return returnKey;
      }

      // Then the first 28 bits.
      if (ouiTable28.TryGetValue(target & 0xFFFFFFF00000, out returnKey))
      {
        return returnKey;
      }

      // Then the first 36 bits.
      if (ouiTable36.TryGetValue(target & 0xFFFFFFFFF000, out returnKey))
      {
        return returnKey;
      }

      // Finally the whole 48 bits of MAC, for the special addresses.
      if (ouiTable.TryGetValue(target, out returnKey))
      {
        return returnKey;
      }

      return string.Empty;
    }

    private StreamReader GetLatestLocalOuiFile()
    {
      // Resolved before the resource check so GetCopyTargetStream has a path when the resource is
      // used.
      this.localOuiFile = PathHelpers.CombineWithLocalAppDataPath(AppName);
      Stream embeddedOui = null;
      try
      {
        embeddedOui = typeof(OuiFileVendorGenerator).Assembly.GetManifestResourceStream(
            OuiFilename);
      }
      catch (Exception ex)
      {
        // A failed resource lookup is only logged and treated like a missing resource.
        StatusLogHelper.TraceStatus(
            "Exception in OuiFileVendorGenerator::GetLatestLocalOuiFile(): " +
            ex.GetType());
      }

      // The early return leaves canRewriteLocalFile false, which keeps FillOuiTable from opening
      // the same file for writing while reading it.
      if (embeddedOui == null)
      {
        if (File.Exists(this.localOuiFile))
        {
          return new StreamReader(this.localOuiFile);
        }
      }

      canRewriteLocalFile = embeddedOui != null;

      // Null when neither source exists; FillOuiTable then keeps only the built-in entries.
      return embeddedOui != null ? new StreamReader(embeddedOui) : null;
    }

    [SuppressMessage(
        "Microsoft.Reliability",
        "CA2000:DisposeObjectsBeforeLosingScope",
        Justification = "In restructuring will resolve this.")]
    [SuppressMessage(
        "Microsoft.Design",
        "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "Because we can only live with having " +
            "the application try continue to run without OUI support.")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1720",
        Justification = "Generated for a double. New class, so adding new names.")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1725",
        Justification = "Generated for a double. New class, so adding new names.")]
    private void GetCopyTargetStream(out StreamWriter copy, out StreamWriter copy28)
    {
      // copy is opened only when the listing came from the embedded resource; if opening fails,
      // the error is logged and copy stays null, so parsing goes on without a copy.
      copy = null;
      copy28 = null;
      if (canRewriteLocalFile)
      {
        try
        {
          // Opening truncates any existing local file, which FillOuiTable then refills line by
          // line.
          copy = new StreamWriter(this.localOuiFile);
        }
        catch (IOException ex)
        {
          StatusLogHelper.TraceStatus(
              "Exception while opening the local oui file copy: {0}",
              ex);
        }
        catch (UnauthorizedAccessException ex)
        {
          StatusLogHelper.TraceStatus(
              "Exception while opening the local oui file copy: {0}",
              ex);
        }
      }
    }

    private void CreateOuiTables()
    {
      // Fresh dictionaries replace any earlier ones; this runs only from Initialize under
      // tablesLock.
      ouiTable = new Dictionary<ulong, string>();
      ouiTable28 = new Dictionary<ulong, string>();
      ouiTable36 = new Dictionary<ulong, string>();

      // Added before the listing is read, so these names survive a listed 24-bit prefix with the
      // same key, since FillOuiTable never overwrites a key.
      ouiTable[Convert.ToUInt64(MacAddress.InvalidPrefix)] = "UNKNOWN";
      ouiTable[Convert.ToUInt64(MacAddress.UnresolvedBssid)] = "Unresolved";
      ouiTable[Convert.ToUInt64(MacAddress.SpanningTreePrefix)] = "SpanningTree";
      ouiTable[Convert.ToUInt64(MacAddress.BroadcastPrefix)] = "Broadcast";
      ouiTable[Convert.ToUInt64(MacAddress.Ipv4MulticastPrefix)] = "IPv4mcast";
      ouiTable[Convert.ToUInt64(MacAddress.PtpPrefix)] = "Precision Time Protocol";
      ouiTable[Convert.ToUInt64(MacAddress.IecMulticastPrefix)] = "IEC Multicast";
      ouiTable[Convert.ToUInt64(MacAddress.CiscoPrefix)] = "Cisco Protocols";
      ouiTable[Convert.ToUInt64(MacAddress.Ipv6MulticastPrefix)] = "IPv6mcast";
    }

    private void FillOuiTable(TextReader reader)
    {
      // Without a source, lookups use only the built-in entries.
      if (reader == null)
      {
        StatusLogHelper.TraceStatus(
            "OUI source unavailable; vendor lookups limited to built-in entries.");
        return;
      }

      StreamWriter copyTarget;
      StreamWriter copyTarget28;
      this.GetCopyTargetStream(out copyTarget, out copyTarget28);

      try
      {
        string line;
        do
        {
          // At end of input the null line hits the blank check, and continue in a do-while jumps
          // to the while test, which ends the loop.
          line = reader.ReadLine();
          if (string.IsNullOrWhiteSpace(line))
          {
            continue;
          }

          // Lines are copied before filtering, so the local copy holds every non-blank line of the
          // listing, comments included.
          if (copyTarget != null)
          {
            copyTarget.WriteLine(line);
          }

          if (copyTarget28 != null)
          {
            copyTarget28.WriteLine(line);
          }

          // Skip anything that doesn't fill one of our rules.
          if (line.Length < 7 || line[0] == '#'
              || line[2] != ':' || line.Contains("IeeeReg"))
          {
            continue;
          }

          // Lines reaching here have a colon at index 2 as in XX:XX:XX, at least seven characters,
          // no leading '#' and no IeeeReg text; fields are split on tabs only.
          var splitArray = line.Split('\t');
          if (splitArray.Length < 2)
          {
            continue;
          }

          // Exactly eight characters, as in 00:00:0C, is a 24-bit block; longer prefixes are
          // stored only if they carry /28 or /36.
          var prefix = splitArray[0].Trim().ToUpperInvariant();
          if (prefix.Length < 8)
          {
            continue;
          }

          string vendorName;
          // With three or more fields the third is the name; with two, the text after the last '#'
          // of the second is used, e.g. 'Acme # Acme Corp' gives 'Acme Corp'.
          if (HasLongName(splitArray))
          {
            vendorName = splitArray[2].Trim();
          }
          else
          {
            var nameBuilder = new System.Text.StringBuilder();

            for (int g = 1; g < splitArray.Length; g++)
            {
              nameBuilder.Append(splitArray[g].Replace('\t', ' '));
            }

            var names = nameBuilder.ToString().Split('#');
            vendorName = names[names.Length - 1].Trim();
          }

          if (prefix.Length == 8)
          {
            // This is a /24
            var target = FirstPartToUlong(prefix, 24);
            // The first name seen for a key wins; later lines with the same key are ignored.
            if (!ouiTable.ContainsKey(target))
            {
              ouiTable[target] = vendorName;
            }

            continue;
          }

          // The first ten characters, e.g. AB:CD:EF:1, give seven hex digits keyed as
          // 0xABCDEF100000, matching GetVendor's 0xFFFFFFF00000 mask.
          if (prefix.Contains("/28"))
          {
            // This is a /28
            var target = FirstPartToUlong(prefix.Substring(0, 10), 28);
            if (!ouiTable28.ContainsKey(target))
            {
              ouiTable28[target] = vendorName;
            }

            continue;
          }

          // The first thirteen characters, e.g. AB:CD:EF:12:3, give nine hex digits keyed as
          // 0xABCDEF123000 for the 0xFFFFFFFFF000 mask.
          if (prefix.Contains("/36"))
          {
            // This is a /36
            var target = FirstPartToUlong(prefix.Substring(0, 13), 36);
            if (!ouiTable36.ContainsKey(target))
            {
              ouiTable36[target] = vendorName;
            }
          }
        }
        while (line != null);
      }
      catch (IOException ex)
      {
        // Only I/O errors are caught here; entries parsed before the error stay in the tables.
        StatusLogHelper.TraceStatus(
            "Exception while trying to parse and copy the oui file: {0}",
            ex);
      }
      finally
      {
        // The reader is closed here in every case, so the caller hands over ownership of it.
        reader.Close();

        // If we created a copy target, close the stream.
        if (copyTarget != null)
        {
          copyTarget.Close();
        }

        if (copyTarget28 != null)
        {
          copyTarget28.Close();
        }
      }
    }

    private static bool HasLongName(string[] splitArray)
    {
      return splitArray.Length > 2;
    }

    /// <summary>
    /// Returns the first section of the Mac address, a ulong.
    /// </summary>
    /// <param name="firstpart">Hex digits, optionally separated by colons</param>
    /// <param name="bits">The number of leading bits the hex digits stand for</param>
    /// <returns>The "firstpart," as a ulong</returns>
    private static ulong FirstPartToUlong(string firstpart, int bits)
    {
      // Colons are removed and the digits parsed as hexadecimal, then shifted to the top of 48
      // bits; e.g. 00:00:0C with 24 bits gives 0xC << 24.
      return Convert.ToUInt64(firstpart.Replace(":", string.Empty), 16)
          << (48 - bits);
    }

    /// <summary>
    /// Prefixes the last three bytes of a MAC address with the vendor name.
    /// </summary>
    /// <param name="address">The MAC address being checked</param>
    /// <returns>The vendor name and the end of the mac address</returns>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1720",
        Justification = "Generated for a double. New class, so adding new names.")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1725",
        Justification = "Generated for a double. New class, so adding new names.")]
    public string GetVendorAppendedMac(IMacAddress address)
    {
      if (address == null)
      {
        return string.Empty;
      }

      var target = address.ItsUlongValue;
      // The unresolved placeholder is returned as its own text, without the vendor prefix that
      // CreateOuiTables gives it.
      if (target == Convert.ToUInt64(MacAddress.UnresolvedBssid))
      {
        return address.ToString();
      }

      var vendor = this.GetVendor(address);
      if (string.IsNullOrWhiteSpace(vendor))
      {
        return address.ToString();
      }

      // Only the name's first word is kept; e.g. 'Acme Networks Inc' with final bytes 12, AB, 3F
      // gives 'Acme_12:AB:3F'.
      vendor = vendor.Split(this.splitChar, 2)[0];

      return vendor + "_" + this.GetConcealedMacAddress(address);
    }

    private string GetConcealedMacAddress(IMacAddress x)
    {
      // Take the last three bytes of the MAC and format them like a MAC.
      byte[] macArray = x.GetBytes();
      // Bytes 3 to 5, the last three of a six-byte address, each as two uppercase hex digits, so
      // 0x0A prints as 0A.
      return string.Format(
          "{0}:{1}:{2}",
          macArray[3].ToString("X2"),
          macArray[4].ToString("X2"),
          macArray[5].ToString("X2"));
    }
  }
}
