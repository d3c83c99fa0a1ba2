/*
 * Builds the protobuf file descriptor for onsite.proto once per process and exposes it through
 * Descriptor, so reflection over the Onsite message and enum types has a shared descriptor to work
 * from. The static constructor joins a Base64 text into the serialized descriptor bytes. It then
 * passes those bytes to FileDescriptor.FromGeneratedCode along with a table that binds each
 * message descriptor to its CLR class, parser and property names. The runtime runs that
 * constructor before Descriptor is first read, so callers need no explicit initialization step.
 * The byte data and the type table must describe the same messages in the same order, because the
 * library pairs them by position.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Onsite {
  /// <summary>Holder for reflection information generated from onsite.proto</summary>
  public static class OnsiteReflection {

    #region Descriptor
    /// <summary>File descriptor for onsite.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the descriptor built in the static constructor. C# runs that constructor before
      // any static member is first used, so this getter cannot see the field before it is
      // assigned. If construction threw, reading this property throws TypeInitializationException
      // rather than returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Holds the single FileDescriptor for onsite.proto. The static constructor below is the only
    /// code shown that writes it, and outside code can read it only through Descriptor, so every
    /// caller shares the same instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime invokes this static constructor at most once per application domain, before the
    /// first access to Descriptor. It also serializes concurrent first accesses, so the descriptor
    /// is built once without explicit locking. The work has two steps: decode the embedded bytes,
    /// then hand them with the CLR type table to the protobuf library. An exception from either
    /// step, such as malformed Base64 or bytes that do not parse as a descriptor, leaves the class
    /// unusable: every later access rethrows TypeInitializationException.
    /// </summary>
    static OnsiteReflection() {
      // The Base64 chunks are concatenated into one string before decoding, so where one chunk
      // ends and the next begins carries no meaning; only the joined text matters.
      // Convert.FromBase64String turns that text into the serialized descriptor of onsite.proto,
      // which is the input FileDescriptor.FromGeneratedCode expects. Changing any character alters
      // the decoded descriptor, and that descriptor has to stay consistent with the message
      // classes and the type table passed below. For that reason these chunks should be replaced
      // as a whole from the .proto source, not edited by hand.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgxvbnNpdGUucHJvdG8SBm9uc2l0ZSINCgtJbmZvUmVxdWVzdCKXAQoJSW5m",
            "b1JlcGx5Eg0KBW1vZGVsGAEgASgJEiUKCmludGVyZmFjZXMYAiADKAsyES5v",
            "bnNpdGUuSW50ZXJmYWNlEg8KB3ZlcnNpb24YAyABKAkSFwoPZmlybXdhcmVW",
            "ZXJzaW9uGAQgASgJEioKDHNlcnZlclN0YXR1cxgFIAEoCzIULm9uc2l0ZS5T",
            "ZXJ2ZXJTdGF0dXMi7gEKCUludGVyZmFjZRIKCgJpZBgBIAEoCRILCgNtYWMY",
            "AiABKAkSHgoWY2FuU2V0UmVndWxhdG9yeURvbWFpbhgDIAEoCBIYChByZWd1",
            "bGF0b3J5RG9tYWluGAQgASgJEiQKBmJhbmQyNBgFIAEoCzIULm9uc2l0ZS5C",
            "YW5kRmVhdHVyZXMSIwoFYmFuZDUYBiABKAsyFC5vbnNpdGUuQmFuZEZlYXR1",
            "cmVzEiMKBWJhbmQ2GAcgASgLMhQub25zaXRlLkJhbmRGZWF0dXJlcxIPCgdw",
            "Y2lTbG90GAggASgJEg0KBXBjaUlkGAkgASgJIg0KC1BpbmdSZXF1ZXN0IicK",
            "CVBpbmdSZXBseRIaChJjYXB0dXJlSW5pdGlhbGl6ZWQYASABKAgiNQoMQmFu",
            "ZEZlYXR1cmVzEiUKCGNoYW5uZWxzGAEgAygLMhMub25zaXRlLkNoYW5uZWxJ",
            "bmZvIhsKC0NoYW5uZWxJbmZvEgwKBGZyZXEYASABKA0iEAoOR2V0VGltZVJl",
            "cXVlc3QiXAoMR2V0VGltZVJlcGx5EhgKEG1pbGxpc1NpbmNlRXBvY2gYASAB",
            "KAQSFAoMaWFuYVRpbWV6b25lGAIgASgJEhwKFHRpbWV6b25lT2Zmc2V0TWls",
            "bGlzGAMgASgDIkAKDlNldFRpbWVSZXF1ZXN0EhgKEG1pbGxpc1NpbmNlRXBv",
            "Y2gYASABKAQSFAoMaWFuYVRpbWV6b25lGAIgASgJIg4KDFNldFRpbWVSZXBs",
            "eSI2ChpTZXRSZWd1bGF0b3J5RG9tYWluUmVxdWVzdBIYChByZWd1bGF0b3J5",
            "RG9tYWluGAEgASgJIhoKGFNldFJlZ3VsYXRvcnlEb21haW5SZXBseSKhAQoO",
            "Q2FwdHVyZVJlcXVlc3QSFAoMaW50ZXJmYWNlSWRzGAEgAygJEiQKHGV4Y2x1",
            "ZGVTY2FubmluZ0NoYW5uZWxFdmVudHMYAiABKAgSLgoOZ3JvdXBpbmdQb2xp",
            "Y3kYAyABKA4yFi5vbnNpdGUuR3JvdXBpbmdQb2xpY3kSEQoJc21hcnRTY2Fu",
            "GAQgASgIEhAKCHNwZWN0cnVtGAUgASgIIhQKElN0b3BDYXB0dXJlUmVxdWVz",
            "dCIVChNTdG9wQ2FwdHVyZVJlc3BvbnNlIh8KD1BjYXBQYWNrZXRFdmVudBIM",
            "CgRkYXRhGAEgASgMIlUKFFBjYXBQYWNrZXRHcm91cEV2ZW50EhMKC2ludGVy",
            "ZmFjZUlkGAEgASgJEhkKEWludGVybWVkaWF0ZUdyb3VwGAIgASgIEg0KBWRh",
            "dGFzGAMgAygMIiYKFlBjYXBTZWN0aW9uSGVhZGVyRXZlbnQSDAoEZGF0YRgB",
            "IAEoDCItCh1QY2FwSW50ZXJmYWNlRGVzY3JpcHRpb25FdmVudBIMCgRkYXRh",
            "GAEgASgMIk0KFFNjYW5uaW5nQ2hhbm5lbEV2ZW50EhMKC2ludGVyZmFjZUlk",
            "GAEgASgJEiAKB2NoYW5uZWwYAiABKAsyDy5vbnNpdGUuQ2hhbm5lbCIoChFO",
            "ZXdTY2FuU3dlZXBFdmVudBITCgtpbnRlcmZhY2VJZBgBIAEoCSJMChBTcGVj",
            "dHJ1bVJzc2lEYXRhEg4KBnZhbHVlcxgBIAMoAhIUCgxzdGFydEZyZXFLaHoY",
            "AiABKA0SEgoKZW5kRnJlcUtoehgDIAEoDSJXChVTcGVjdHJ1bVJzc2lEYXRh",
            "RXZlbnQSJgoEZGF0YRgFIAMoCzIYLm9uc2l0ZS5TcGVjdHJ1bVJzc2lEYXRh",
            "SgQIARACSgQIAhADSgQIAxAESgQIBBAFIo0DCgVFdmVudBIpCgZwYWNrZXQY",
            "ASABKAsyFy5vbnNpdGUuUGNhcFBhY2tldEV2ZW50SAASNwoNc2VjdGlvbkhl",
            "YWRlchgCIAEoCzIeLm9uc2l0ZS5QY2FwU2VjdGlvbkhlYWRlckV2ZW50SAAS",
            "RQoUaW50ZXJmYWNlRGVzY3JpcHRpb24YAyABKAsyJS5vbnNpdGUuUGNhcElu",
            "dGVyZmFjZURlc2NyaXB0aW9uRXZlbnRIABI3Cg9zY2FubmluZ0NoYW5uZWwY",
            "BCABKAsyHC5vbnNpdGUuU2Nhbm5pbmdDaGFubmVsRXZlbnRIABIxCgxuZXdT",
            "Y2FuU3dlZXAYBSABKAsyGS5vbnNpdGUuTmV3U2NhblN3ZWVwRXZlbnRIABIz",
            "CgtwYWNrZXRHcm91cBgGIAEoCzIcLm9uc2l0ZS5QY2FwUGFja2V0R3JvdXBF",
            "dmVudEgAEjEKCHNwZWN0cnVtGAcgASgLMh0ub25zaXRlLlNwZWN0cnVtUnNz",
            "aURhdGFFdmVudEgAQgUKA2V2dCI8CgdDaGFubmVsEgwKBGZyZXEYASABKA0S",
            "IwoFd2lkdGgYAiABKA4yFC5vbnNpdGUuQ2hhbm5lbFdpZHRoIoYBCg1DaGFu",
            "bmVsQ29uZmlnEhMKC2NoRHdlbGxUaW1lGAEgASgNEg8KB3NuYXBMZW4YAyAB",
            "KA0SIQoIY2hhbm5lbHMYBCADKAsyDy5vbnNpdGUuQ2hhbm5lbBIXCgpwY2Fw",
            "RmlsdGVyGAUgASgJSACIAQFCDQoLX3BjYXBGaWx0ZXJKBAgCEAMi0wEKClNj",
            "YW5Db25maWcSQAoPaWZDaGFubmVsQ29uZmlnGAEgAygLMicub25zaXRlLlNj",
            "YW5Db25maWcuSWZDaGFubmVsQ29uZmlnRW50cnkSHgoRc2NhbjI0Z2h6SW50",
            "ZXJ2YWwYAiABKA1IAIgBARpNChRJZkNoYW5uZWxDb25maWdFbnRyeRILCgNr",
            "ZXkYASABKAkSJAoFdmFsdWUYAiABKAsyFS5vbnNpdGUuQ2hhbm5lbENvbmZp",
            "ZzoCOAFCFAoSX3NjYW4yNGdoekludGVydmFsIj4KFFNldFNjYW5Db25maWdS",
            "ZXF1ZXN0EiYKCnNjYW5Db25maWcYASABKAsyEi5vbnNpdGUuU2NhbkNvbmZp",
            "ZyIUChJTZXRTY2FuQ29uZmlnUmVwbHkiIgoSVXBsb2FkRmlybXdhcmVQYXJ0",
            "EgwKBGRhdGEYASABKAwiJgoTVXBsb2FkRmlybXdhcmVSZXBseRIPCgdzdWNj",
            "ZXNzGAEgASgIIjAKE1N0YXR1c1VwZGF0ZVJlcXVlc3QSGQoRa2VlcEFsaXZl",
            "SW50ZXJ2YWwYASABKA0iDgoMSW5pdGlhbGl6aW5nIgYKBElkbGUiCwoJQ2Fw",
            "dHVyaW5nIgsKCVVwZ3JhZGluZyI2CgxTaHV0dGluZ0Rvd24SJgoGcmVhc29u",
            "GAEgASgOMhYub25zaXRlLlNodXRkb3duUmVhc29uIskBChFIYXJkd2FyZUlu",
            "Zm9TdGF0ZRIQCghjaGFyZ2luZxgBIAEoCBIWCg5iYXR0ZXJ5Vm9sdGFnZRgC",
            "IAEoARITCgtiYXR0ZXJ5VGVtcBgDIAEoARIqCgxiYXR0ZXJ5TGV2ZWwYBCAB",
            "KA4yFC5vbnNpdGUuQmF0dGVyeUxldmVsEhkKEWJhdHRlcnlQZXJjZW50YWdl",
            "GAUgASgNEhQKDHNlcmlhbE51bWJlchgGIAEoCRIYChBoYXJkd2FyZVJldmlz",
            "aW9uGAcgASgJIsMBCglVc2JEZXZpY2USGQoMc2VyaWFsTnVtYmVyGAEgASgJ",
            "SACIAQESKQoKZGV2aWNlS2luZBgCIAEoDjIVLm9uc2l0ZS5Vc2JEZXZpY2VL",
            "aW5kEhEKCWNsYXNzQ29kZRgDIAEoDRIUCgxzdWJDbGFzc0NvZGUYBCABKA0S",
            "CwoDdmlkGAUgASgNEgsKA3BpZBgGIAEoDRILCgNidXMYByABKA0SDwoHYWRk",
            "cmVzcxgIIAEoDUIPCg1fc2VyaWFsTnVtYmVyIk8KClVzYkRldmljZXMSGgoS",
            "bm9Db25uZWN0ZWREZXZpY2VzGAEgASgIEiUKCnVzYkRldmljZXMYAiADKAsy",
            "ES5vbnNpdGUuVXNiRGV2aWNlIt4BCgxTZXJ2ZXJTdGF0dXMSLAoMaW5pdGlh",
            "bGl6aW5nGAEgASgLMhQub25zaXRlLkluaXRpYWxpemluZ0gAEhwKBGlkbGUY",
            "AiABKAsyDC5vbnNpdGUuSWRsZUgAEiYKCWNhcHR1cmluZxgDIAEoCzIRLm9u",
            "c2l0ZS5DYXB0dXJpbmdIABImCgl1cGdyYWRpbmcYBCABKAsyES5vbnNpdGUu",
            "VXBncmFkaW5nSAASLAoMc2h1dHRpbmdEb3duGAUgASgLMhQub25zaXRlLlNo",
            "dXR0aW5nRG93bkgAQgQKAnNzIgsKCUtlZXBBbGl2ZSLGAQoLU3RhdHVzRXZl",
            "bnQSMQoMaGFyZHdhcmVJbmZvGAEgASgLMhkub25zaXRlLkhhcmR3YXJlSW5m",
            "b1N0YXRlSAASLAoMc2VydmVyU3RhdHVzGAIgASgLMhQub25zaXRlLlNlcnZl",
            "clN0YXR1c0gAEiYKCWtlZXBBbGl2ZRgDIAEoCzIRLm9uc2l0ZS5LZWVwQWxp",
            "dmVIABIoCgp1c2JEZXZpY2VzGAQgASgLMhIub25zaXRlLlVzYkRldmljZXNI",
            "AEIECgJzZSIRCg9TaHV0ZG93blJlcXVlc3QiIAoNU2h1dGRvd25SZXBseRIP",
            "CgdzdWNjZXNzGAEgASgIIlEKH1NldENsYXJpdHlTcGVjdHJ1bUNvbmZpZ1Jl",
            "cXVlc3QSFAoMc3RhcnRGcmVxTWh6GAEgASgNEhIKCmVuZEZyZXFNaHoYAiAB",
            "KA1KBAgDEAQiNgodU2V0Q2xhcml0eVNwZWN0cnVtQ29uZmlnUmVwbHkSFQoN",
            "cmVjb25maWd1cmluZxgBIAEoCCIVChNEb3dubG9hZExvZ3NSZXF1ZXN0IiEK",
            "EURvd25sb2FkTG9nc1JlcGx5EgwKBGRhdGEYASABKAwqPwoOR3JvdXBpbmdQ",
            "b2xpY3kSDwoLTk9fR1JPVVBJTkcQABIOCgpCWV9DSEFOTkVMEAESDAoIQllf",
            "U1dFRVAQAiooCgRCYW5kEgoKBkJhbmQyNBAAEgkKBUJhbmQ1EAESCQoFQmFu",
            "ZDYQAipFCgxDaGFubmVsV2lkdGgSDAoIQ1cyME5PSFQQABIICgRDVzIwEAES",
            "CAoEQ1c0MBACEggKBENXODAQAxIJCgVDVzE2MBAEKm8KDlNodXRkb3duUmVh",
            "c29uEhkKFVNodXRkb3duUmVhc29uVW5rbm93bhAAEhYKElBvd2VyQnV0dG9u",
            "UHJlc3NlZBABEg4KCkluYWN0aXZpdHkQAhILCgdVcGdyYWRlEAMSDQoJQ29t",
            "bWFuZGVkEAQqRgoMQmF0dGVyeUxldmVsEhcKE0JhdHRlcnlMZXZlbFVua25v",
            "d24QABIICgRIaWdoEAESCgoGTWVkaXVtEAISBwoDTG93EAMqjwEKDVVzYkRl",
            "dmljZUtpbmQSCwoHVW5rbm93bhAAEhoKFkVuaGFuY2VsbEVjaG9TY2FuYm94",
            "NUcQARIlCiFOb3JkaWNTZW1pY29uZHVjdG9yTlJGNTI4NDBEb25nbGUQAhIQ",
            "CgxXaVByeUNsYXJpdHkQAxIMCghXaVNweURCeBAEEg4KCldpU3B5THVjaWQQ",
            "BTKHBwoGT25zaXRlEi4KBEluZm8SEy5vbnNpdGUuSW5mb1JlcXVlc3QaES5v",
            "bnNpdGUuSW5mb1JlcGx5Ei4KBFBpbmcSEy5vbnNpdGUuUGluZ1JlcXVlc3Qa",
            "ES5vbnNpdGUuUGluZ1JlcGx5EjcKB0dldFRpbWUSFi5vbnNpdGUuR2V0VGlt",
            "ZVJlcXVlc3QaFC5vbnNpdGUuR2V0VGltZVJlcGx5EjcKB1NldFRpbWUSFi5v",
            "bnNpdGUuU2V0VGltZVJlcXVlc3QaFC5vbnNpdGUuU2V0VGltZVJlcGx5ElsK",
            "E1NldFJlZ3VsYXRvcnlEb21haW4SIi5vbnNpdGUuU2V0UmVndWxhdG9yeURv",
            "bWFpblJlcXVlc3QaIC5vbnNpdGUuU2V0UmVndWxhdG9yeURvbWFpblJlcGx5",
            "EkkKDVNldFNjYW5Db25maWcSHC5vbnNpdGUuU2V0U2NhbkNvbmZpZ1JlcXVl",
            "c3QaGi5vbnNpdGUuU2V0U2NhbkNvbmZpZ1JlcGx5EjQKB0NhcHR1cmUSFi5v",
            "bnNpdGUuQ2FwdHVyZVJlcXVlc3QaDS5vbnNpdGUuRXZlbnQiADABEkYKC1N0",
            "b3BDYXB0dXJlEhoub25zaXRlLlN0b3BDYXB0dXJlUmVxdWVzdBobLm9uc2l0",
            "ZS5TdG9wQ2FwdHVyZVJlc3BvbnNlEksKDlVwbG9hZEZpcm13YXJlEhoub25z",
            "aXRlLlVwbG9hZEZpcm13YXJlUGFydBobLm9uc2l0ZS5VcGxvYWRGaXJtd2Fy",
            "ZVJlcGx5KAESRAoMU3RhdHVzVXBkYXRlEhsub25zaXRlLlN0YXR1c1VwZGF0",
            "ZVJlcXVlc3QaEy5vbnNpdGUuU3RhdHVzRXZlbnQiADABEjoKCFNodXRkb3du",
            "Ehcub25zaXRlLlNodXRkb3duUmVxdWVzdBoVLm9uc2l0ZS5TaHV0ZG93blJl",
            "cGx5EmoKGFNldENsYXJpdHlTcGVjdHJ1bUNvbmZpZxInLm9uc2l0ZS5TZXRD",
            "bGFyaXR5U3BlY3RydW1Db25maWdSZXF1ZXN0GiUub25zaXRlLlNldENsYXJp",
            "dHlTcGVjdHJ1bUNvbmZpZ1JlcGx5EkoKDERvd25sb2FkTG9ncxIbLm9uc2l0",
            "ZS5Eb3dubG9hZExvZ3NSZXF1ZXN0Ghkub25zaXRlLkRvd25sb2FkTG9nc1Jl",
            "cGx5IgAwAWIGcHJvdG8z"));
      // The empty dependency array builds the descriptor as importing no other proto files. The
      // type table lists the six enum types first, then one entry per message in descriptor order.
      // Each entry gives the class, its static Parser, its property names in field order and its
      // oneof names; field-less messages such as InfoRequest pass null. Event, ServerStatus and
      // StatusEvent declare the oneofs Evt, Ss and Se. PcapFilter, Scan24GhzInterval and
      // SerialNumber appear in both lists, marking fields with tracked presence. ScanConfig leaves
      // its one nested slot null. UsbDevices_ ends in an underscore because C# forbids a member
      // named like its enclosing class.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Onsite.GroupingPolicy), typeof(global::Onsite.Band), typeof(global::Onsite.ChannelWidth), typeof(global::Onsite.ShutdownReason), typeof(global::Onsite.BatteryLevel), typeof(global::Onsite.UsbDeviceKind), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.InfoRequest), global::Onsite.InfoRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.InfoReply), global::Onsite.InfoReply.Parser, new[]{ "Model", "Interfaces", "Version", "FirmwareVersion", "ServerStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.Interface), global::Onsite.Interface.Parser, new[]{ "Id", "Mac", "CanSetRegulatoryDomain", "RegulatoryDomain", "Band24", "Band5", "Band6", "PciSlot", "PciId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.PingRequest), global::Onsite.PingRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.PingReply), global::Onsite.PingReply.Parser, new[]{ "CaptureInitialized" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.BandFeatures), global::Onsite.BandFeatures.Parser, new[]{ "Channels" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.ChannelInfo), global::Onsite.ChannelInfo.Parser, new[]{ "Freq" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.GetTimeRequest), global::Onsite.GetTimeRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.GetTimeReply), global::Onsite.GetTimeReply.Parser, new[]{ "MillisSinceEpoch", "IanaTimezone", "TimezoneOffsetMillis" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SetTimeRequest), global::Onsite.SetTimeRequest.Parser, new[]{ "MillisSinceEpoch", "IanaTimezone" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SetTimeReply), global::Onsite.SetTimeReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SetRegulatoryDomainRequest), global::Onsite.SetRegulatoryDomainRequest.Parser, new[]{ "RegulatoryDomain" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SetRegulatoryDomainReply), global::Onsite.SetRegulatoryDomainReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.CaptureRequest), global::Onsite.CaptureRequest.Parser, new[]{ "InterfaceIds", "ExcludeScanningChannelEvents", "GroupingPolicy", "SmartScan", "Spectrum" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.StopCaptureRequest), global::Onsite.StopCaptureRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.StopCaptureResponse), global::Onsite.StopCaptureResponse.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.PcapPacketEvent), global::Onsite.PcapPacketEvent.Parser, new[]{ "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.PcapPacketGroupEvent), global::Onsite.PcapPacketGroupEvent.Parser, new[]{ "InterfaceId", "IntermediateGroup", "Datas" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.PcapSectionHeaderEvent), global::Onsite.PcapSectionHeaderEvent.Parser, new[]{ "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.PcapInterfaceDescriptionEvent), global::Onsite.PcapInterfaceDescriptionEvent.Parser, new[]{ "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.ScanningChannelEvent), global::Onsite.ScanningChannelEvent.Parser, new[]{ "InterfaceId", "Channel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.NewScanSweepEvent), global::Onsite.NewScanSweepEvent.Parser, new[]{ "InterfaceId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SpectrumRssiData), global::Onsite.SpectrumRssiData.Parser, new[]{ "Values", "StartFreqKhz", "EndFreqKhz" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SpectrumRssiDataEvent), global::Onsite.SpectrumRssiDataEvent.Parser, new[]{ "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.Event), global::Onsite.Event.Parser, new[]{ "Packet", "SectionHeader", "InterfaceDescription", "ScanningChannel", "NewScanSweep", "PacketGroup", "Spectrum" }, new[]{ "Evt" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.Channel), global::Onsite.Channel.Parser, new[]{ "Freq", "Width" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.ChannelConfig), global::Onsite.ChannelConfig.Parser, new[]{ "ChDwellTime", "SnapLen", "Channels", "PcapFilter" }, new[]{ "PcapFilter" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.ScanConfig), global::Onsite.ScanConfig.Parser, new[]{ "IfChannelConfig", "Scan24GhzInterval" }, new[]{ "Scan24GhzInterval" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SetScanConfigRequest), global::Onsite.SetScanConfigRequest.Parser, new[]{ "ScanConfig" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SetScanConfigReply), global::Onsite.SetScanConfigReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.UploadFirmwarePart), global::Onsite.UploadFirmwarePart.Parser, new[]{ "Data" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.UploadFirmwareReply), global::Onsite.UploadFirmwareReply.Parser, new[]{ "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.StatusUpdateRequest), global::Onsite.StatusUpdateRequest.Parser, new[]{ "KeepAliveInterval" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.Initializing), global::Onsite.Initializing.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.Idle), global::Onsite.Idle.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.Capturing), global::Onsite.Capturing.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.Upgrading), global::Onsite.Upgrading.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.ShuttingDown), global::Onsite.ShuttingDown.Parser, new[]{ "Reason" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.HardwareInfoState), global::Onsite.HardwareInfoState.Parser, new[]{ "Charging", "BatteryVoltage", "BatteryTemp", "BatteryLevel", "BatteryPercentage", "SerialNumber", "HardwareRevision" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.UsbDevice), global::Onsite.UsbDevice.Parser, new[]{ "SerialNumber", "DeviceKind", "ClassCode", "SubClassCode", "Vid", "Pid", "Bus", "Address" }, new[]{ "SerialNumber" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.UsbDevices), global::Onsite.UsbDevices.Parser, new[]{ "NoConnectedDevices", "UsbDevices_" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.ServerStatus), global::Onsite.ServerStatus.Parser, new[]{ "Initializing", "Idle", "Capturing", "Upgrading", "ShuttingDown" }, new[]{ "Ss" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.KeepAlive), global::Onsite.KeepAlive.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.StatusEvent), global::Onsite.StatusEvent.Parser, new[]{ "HardwareInfo", "ServerStatus", "KeepAlive", "UsbDevices" }, new[]{ "Se" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.ShutdownRequest), global::Onsite.ShutdownRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.ShutdownReply), global::Onsite.ShutdownReply.Parser, new[]{ "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SetClaritySpectrumConfigRequest), global::Onsite.SetClaritySpectrumConfigRequest.Parser, new[]{ "StartFreqMhz", "EndFreqMhz" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.SetClaritySpectrumConfigReply), global::Onsite.SetClaritySpectrumConfigReply.Parser, new[]{ "Reconfiguring" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.DownloadLogsRequest), global::Onsite.DownloadLogsRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Onsite.DownloadLogsReply), global::Onsite.DownloadLogsReply.Parser, new[]{ "Data" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
