namespace RalnoVan.LicenseModule.Services {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Net;
    using RalnoVan.LicenseModule.Helpers;
    using RalnoVan.LicenseModule.Models;

    // Holders called by RemoteApiService and RalnoVanLicenseWebApi that touch only framework
    // classes: each does the one call it stands for on the object its caller passes or expects.

    internal static class HolderJw {
        internal static IFormatProvider bgl() { return CultureInfo.InvariantCulture; }
    }

    internal static class HolderJx {
        internal static string bgn(ref int value, IFormatProvider provider) { return value.ToString(provider); }
    }

    internal static class HolderDv {
        internal static string aur(string first, string second) { return string.Concat(first, second); }
    }

    internal static class HolderHj {
        internal static Type bbr(RuntimeTypeHandle handle) { return Type.GetTypeFromHandle(handle); }
    }

    internal static class SingletonHolder082 {
        internal static List<KeyValuePair<string, object>> bnh() { return new List<KeyValuePair<string, object>>(); }
    }

    internal static class SingletonHolder085 {
        internal static Exception bnn(string message) { return new Exception(message); }
    }

    internal static class SingletonHolder086 {
        internal static object bnp(ref KeyValuePair<string, object> pair) { return pair.Value; }
    }

    internal static class SingletonHolder087 {
        internal static Type bnr(object value) { return value.GetType(); }
    }

    internal static class SingletonHolder088 {
        internal static bool bnt(Type first, Type second) { return first == second; }
    }

    internal static class SingletonHolder089 {
        internal static string bnv(ref KeyValuePair<string, object> pair) { return pair.Key; }
    }

    internal static class SingletonHolder090 {
        internal static string bnx(string value) { return Uri.EscapeDataString(value); }
    }

    internal static class SingletonHolder091 {
        internal static string bnz(string[] values) { return string.Concat(values); }
    }

    internal static class SingletonHolder094 {
        internal static string bof(string value, char[] trimChars) { return value.TrimEnd(trimChars); }
    }

    internal static class SingletonHolder095 {
        internal static WebRequest boh(string requestUri) { return WebRequest.Create(requestUri); }
    }

    internal static class SingletonHolder096 {
        internal static void boj(HttpWebRequest request, string contentType) { request.ContentType = contentType; }
    }

    internal static class SingletonHolder097 {
        internal static long bol(string value) { return value.Length; }
    }

    internal static class SingletonHolder098 {
        internal static void bon(HttpWebRequest request, long contentLength) { request.ContentLength = contentLength; }
    }

    internal static class SingletonHolder099 {
        internal static void bop(HttpWebRequest request, string method) { request.Method = method; }
    }

    internal static class SingletonHolder100 {
        internal static WebHeaderCollection bor(HttpWebRequest request) { return request.Headers; }
    }

    internal static class SingletonHolder101 {
        internal static void bot(WebHeaderCollection headers, HttpRequestHeader header, string value) { headers.Add(header, value); }
    }

    internal static class SingletonHolder102 {
        internal static Stream bov(HttpWebRequest request) { return request.GetRequestStream(); }
    }

    internal static class SingletonHolder103 {
        internal static StreamWriter box(Stream stream) { return new StreamWriter(stream); }
    }

    internal static class SingletonHolder104 {
        internal static void boz(StreamWriter writer, string value) { writer.Write(value); }
    }

    internal static class SingletonHolder105 {
        internal static void bpb(StreamWriter writer) { writer.Close(); }
    }

    internal static class SingletonHolder106 {
        internal static WebResponse bpd(HttpWebRequest request) { return request.GetResponse(); }
    }

    internal static class SingletonHolder107 {
        internal static Stream bpf(HttpWebResponse response) { return response.GetResponseStream(); }
    }

    internal static class SingletonHolder108 {
        internal static void bph(string message) { Trace.WriteLine(message); }
    }

    internal static class SingletonHolder109 {
        internal static string bpj(HttpWebResponse response) { return response.ContentEncoding; }
    }

    internal static class SingletonHolder110 {
        internal static string bpl(string value) { return value.ToLower(); }
    }

    internal static class SingletonHolder111 {
        internal static bool bpn(string value, string part) { return value.Contains(part); }
    }

    internal static class SingletonHolder112 {
        internal static Stream bpp(Stream stream, CompressionMode mode) { return new GZipStream(stream, mode); }
    }

    internal static class SingletonHolder113 {
        internal static Stream bpr(Stream stream, CompressionMode mode) { return new DeflateStream(stream, mode); }
    }

    internal static class SingletonHolder114 {
        internal static string bpt(Exception ex) { return ex.Message; }
    }

    internal static class SingletonHolder115 {
        internal static StreamReader bpv(Stream stream) { return new StreamReader(stream); }
    }

    internal static class SingletonHolder116 {
        internal static string bpx(StreamReader reader) { return reader.ReadToEnd(); }
    }

    // Holders of the remote license API that build or read the project's own objects: each returns
    // what its caller expects, made from its arguments.

    internal static class SingletonHolder072 {
        internal static void bmn(RemoteApiService service, string apiKey) { service.ApiKey = apiKey; }
    }

    internal static class SingletonHolder073 {
        internal static string bmp(RemoteApiService service, string appVersionId, string productKey) { return service.SendRequestWithTwoValues(appVersionId, productKey); }
    }

    internal static class SingletonHolder074 {
        internal static PKeyId bmr(string responseText) { return LicenseResponseReader.GetPKeyId(responseText); }
    }

    internal static class SingletonHolder075 {
        internal static LicenseResponseEnum bmt(string responseText) { return LicenseResponseReader.ParseResponse(responseText); }
    }

    internal static class SingletonHolder076 {
        internal static Exception bmv(LicenseResponseEnum response) { return new RemoteResponseException(response); }
    }

    internal static class SingletonHolder077 {
        internal static int bmx(PKeyId pKeyId) { return pKeyId.ItsId; }
    }

    internal static class SingletonHolder078 {
        internal static string bmz(RemoteApiService service, string pKeyId) { return service.SendRequestWithValue(pKeyId); }
    }

    internal static class SingletonHolder079 {
        internal static RemoteDetails bnb(string responseText) { return LicenseResponseReader.GetRemoteDetails(responseText); }
    }

    internal static class SingletonHolder080 {
        internal static Tuple<string, RemoteDetails> bnd(string pKeyId, RemoteDetails remoteDetails) { return Tuple.Create(pKeyId, remoteDetails); }
    }

    internal static class SingletonHolder081 {
        internal static string bnf(RemoteApiService service, string activationId) { return service.SendRequestWithKey(activationId); }
    }

    internal static class SingletonHolder083 {
        internal static string bnj(RemoteApiService service, ICollection<KeyValuePair<string, object>> postValues) { return service.ExecuteRequest(postValues); }
    }

    internal static class SingletonHolder084 {
        internal static string bnl(RemoteApiService service) { return service.ApiKey; }
    }
}
