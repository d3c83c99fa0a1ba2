using System;
using System.IO;
using System.Xml.Serialization;
using RalnoVan.LicenseModule.Models;

static class LicenseResponseReader
{
    /// <summary>
    /// Reads the numeric code in front of the first "&lt;LicenseResponseEnum&gt;" tag, matched
    /// without regard to case. A missing tag gives -1 and Substring throws, text that is not a
    /// number makes Parse throw, and a null input also throws; every one of these ends as
    /// ProblemParsingLicense.
    /// </summary>
    internal static LicenseResponseEnum ParseResponse(string responseString)
    {
        try
        {
            var xmlSnippet = "<LicenseResponseEnum>";
            var endOfLicense = responseString.IndexOf(xmlSnippet, StringComparison.OrdinalIgnoreCase);
            return (LicenseResponseEnum)int.Parse(responseString.Substring(0, endOfLicense));
        }
        catch (Exception)
        {
            return LicenseResponseEnum.ProblemParsingLicense;
        }
    }

    /// <summary>
    /// Returns null on malformed XML, on a root element that does not fit DetailsResponse, or on
    /// null input, so callers must check for null.
    /// </summary>
    internal static RemoteDetails GetRemoteDetails(string responseXmlString)
    {
        try
        {
            var serializer = new XmlSerializer(typeof(DetailsResponse));
            using (TextReader reader = new StringReader(responseXmlString))
            {
                var response = (DetailsResponse)serializer.Deserialize(reader);
                return (response.ItsRemoteDetails);
            }               
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Follows the same rule as GetRemoteDetails: any deserialization failure gives null instead of
    /// an exception.
    /// </summary>
    public static PKeyId GetPKeyId(string responseXmlString)
    {
        try
        {
            var serializer = new XmlSerializer(typeof(PKeyIdResponse));
            using (TextReader reader = new StringReader(responseXmlString))
            {
                var response = (PKeyIdResponse)serializer.Deserialize(reader);
                return (response.ItsPKeyId);
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
}
