/*
 * Defines three protocol buffer message classes: a shutdown reply with a success flag, a request
 * with a start and end frequency in MHz, and a reply with a reconfiguring flag. Each class
 * serializes through the Google.Protobuf buffer path. WriteTo passes the message to
 * CodedOutputStream.WriteRawMessage, which calls back into InternalWriteTo, and
 * MergeFrom(CodedInputStream) goes through ReadRawMessage into InternalMergeFrom. Fields holding
 * their default (false or 0) are not written, not counted by CalculateSize, and not copied by
 * MergeFrom from another instance. Tags a class does not handle are kept in _unknownFields and
 * written back out, so they survive a read and write.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Onsite {
#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class ShutdownReply : pb::IMessage<ShutdownReply>
    , pb::IBufferMessage
    , pb::IMessage
    , global::System.IEquatable<ShutdownReply>
    , pb::IDeepCloneable<ShutdownReply>
{
    /// <summary>
    /// Holds fields read from input whose tags this class does not handle; stays null until one is
    /// seen, and is cloned, compared, hashed, sized and rewritten along with Success.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<ShutdownReply> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 46 selects this message's descriptor by its position in the MessageTypes list, so
      // the lookup depends on that list's order.
      get { return global::Onsite.OnsiteReflection.Descriptor.MessageTypes[46]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ShutdownReply() {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ShutdownReply(ShutdownReply other) : this() {
      // A bool copies by value; the unknown field set is cloned on the next line so the copy and
      // the original do not share it.
      success_ = other.success_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ShutdownReply Clone() {
      return new ShutdownReply(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public const int SuccessFieldNumber = 1;
    private bool success_;
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Success {
      get { return success_; }
      set {
        success_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any other type, which the typed overload treats as not equal.
      return Equals(other as ShutdownReply);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(ShutdownReply other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Success != other.Success) return false;
      // The static object.Equals treats two null sets as equal, so two messages with no unknown
      // fields compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // A false Success leaves the hash at 1; a true one XORs in true.GetHashCode(), which is 1,
      // so the hash becomes 0.
      if (Success != false) hash ^= Success.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form, which the DebuggerDisplay attribute also shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // False is omitted from output, so a reader sees a missing field 1 as false.
      if (Success != false) {
        output.WriteRawTag(8);
        output.WriteBool(Success);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Success != false) {
        // One byte for tag 8 plus one byte for the bool varint gives 2 bytes whenever Success is
        // true.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(ShutdownReply other) {
      if (other == null) {
        return;
      }
      if (other.Success != false) {
        // Only a true value is copied, so merging a reply whose Success is false never clears a
        // true Success here.
        Success = other.Success;
      }
      // Unknown fields from other are appended to this message's set rather than replacing it.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag are the wire type; 4 marks an end group, which ends this
        // message when it is read as a group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag other than 8 goes to unknown fields, including field 1 sent with a different
            // wire type, since that gives a different tag.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If field 1 appears more than once, each read overwrites the last, so the final value
            // wins.
            Success = input.ReadBool();
            break;
          }
        }
      }
    }

  /// <summary>
  /// Shared by all callers through the Parser property.
  /// </summary>
  private static readonly pb::MessageParser<ShutdownReply> _parser = new pb::MessageParser<ShutdownReply>(() => new ShutdownReply());
}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class SetClaritySpectrumConfigRequest : pb::IMessage<SetClaritySpectrumConfigRequest>
    , pb::IBufferMessage
    , pb::IMessage
    , global::System.IEquatable<SetClaritySpectrumConfigRequest>
    , pb::IDeepCloneable<SetClaritySpectrumConfigRequest>
{
    /// <summary>
    /// Keeps unrecognized fields so they are written back unchanged after a read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<SetClaritySpectrumConfigRequest> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 47 is this message's position in the MessageTypes list.
      get { return global::Onsite.OnsiteReflection.Descriptor.MessageTypes[47]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SetClaritySpectrumConfigRequest() {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SetClaritySpectrumConfigRequest(SetClaritySpectrumConfigRequest other) : this() {
      // Both frequencies copy by value; only the unknown field set needs a deep clone.
      startFreqMhz_ = other.startFreqMhz_;
      endFreqMhz_ = other.endFreqMhz_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SetClaritySpectrumConfigRequest Clone() {
      return new SetClaritySpectrumConfigRequest(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public const int StartFreqMhzFieldNumber = 1;
    private uint startFreqMhz_;
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint StartFreqMhz {
      get { return startFreqMhz_; }
      set {
        startFreqMhz_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public const int EndFreqMhzFieldNumber = 2;
    private uint endFreqMhz_;
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public uint EndFreqMhz {
      get { return endFreqMhz_; }
      set {
        endFreqMhz_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SetClaritySpectrumConfigRequest);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(SetClaritySpectrumConfigRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Both frequencies and the unknown fields must match; Equals does not check the order of the
      // two values against each other.
      if (StartFreqMhz != other.StartFreqMhz) return false;
      if (EndFreqMhz != other.EndFreqMhz) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Zero values are skipped, so a default request hashes to 1, matching any other default
      // request.
      if (StartFreqMhz != 0) hash ^= StartFreqMhz.GetHashCode();
      if (EndFreqMhz != 0) hash ^= EndFreqMhz.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, and a zero frequency is left out entirely.
      if (StartFreqMhz != 0) {
        output.WriteRawTag(8);
        output.WriteUInt32(StartFreqMhz);
      }
      if (EndFreqMhz != 0) {
        output.WriteRawTag(16);
        output.WriteUInt32(EndFreqMhz);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (StartFreqMhz != 0) {
        // One tag byte plus the varint length: 100 takes 1 byte (total 2), 2400 takes 2 bytes
        // (total 3), and uint.MaxValue takes 5 (total 6).
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(StartFreqMhz);
      }
      if (EndFreqMhz != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(EndFreqMhz);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(SetClaritySpectrumConfigRequest other) {
      if (other == null) {
        return;
      }
      // A zero in other is treated as unset, so a merge cannot reset a frequency back to 0.
      if (other.StartFreqMhz != 0) {
        StartFreqMhz = other.StartFreqMhz;
      }
      if (other.EndFreqMhz != 0) {
        EndFreqMhz = other.EndFreqMhz;
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
        // An end group tag stops parsing of this message.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unmatched tags are stored as unknown fields, not rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The value is stored as read, with no range check against EndFreqMhz.
            StartFreqMhz = input.ReadUInt32();
            break;
          }
          case 16: {
            // Tag 16 is field 2 as a varint; a repeated field 2 keeps the last value read.
            EndFreqMhz = input.ReadUInt32();
            break;
          }
        }
      }
    }

  /// <summary>
  /// The factory supplies a blank request that parsing then fills in.
  /// </summary>
  private static readonly pb::MessageParser<SetClaritySpectrumConfigRequest> _parser = new pb::MessageParser<SetClaritySpectrumConfigRequest>(() => new SetClaritySpectrumConfigRequest());
}

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class SetClaritySpectrumConfigReply : pb::IMessage<SetClaritySpectrumConfigReply>
    , pb::IBufferMessage
    , pb::IMessage
    , global::System.IEquatable<SetClaritySpectrumConfigReply>
    , pb::IDeepCloneable<SetClaritySpectrumConfigReply>
{
    /// <summary>
    /// Holds unrecognized fields for this reply, null until one is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<SetClaritySpectrumConfigReply> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 48 is this message's position in the MessageTypes list.
      get { return global::Onsite.OnsiteReflection.Descriptor.MessageTypes[48]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SetClaritySpectrumConfigReply() {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SetClaritySpectrumConfigReply(SetClaritySpectrumConfigReply other) : this() {
      // Copies the flag and clones the unknown field set so Clone returns an independent copy.
      reconfiguring_ = other.reconfiguring_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public SetClaritySpectrumConfigReply Clone() {
      return new SetClaritySpectrumConfigReply(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public const int ReconfiguringFieldNumber = 1;
    private bool reconfiguring_;
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Reconfiguring {
      get { return reconfiguring_; }
      set {
        reconfiguring_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SetClaritySpectrumConfigReply);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(SetClaritySpectrumConfigReply other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The flag and the unknown fields must both match for equality.
      if (Reconfiguring != other.Reconfiguring) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Same scheme as ShutdownReply: a false flag leaves the hash at 1, a true flag turns it into
      // 0 before the unknown fields are mixed in.
      if (Reconfiguring != false) hash ^= Reconfiguring.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // False is not written, so an empty message reads back as Reconfiguring false.
      if (Reconfiguring != false) {
        output.WriteRawTag(8);
        output.WriteBool(Reconfiguring);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Reconfiguring != false) {
        // Tag byte plus one bool byte, 2 bytes in total when the flag is true.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(SetClaritySpectrumConfigReply other) {
      if (other == null) {
        return;
      }
      // Only true is merged, so merging a false reply leaves an existing true value in place.
      if (other.Reconfiguring != false) {
        Reconfiguring = other.Reconfiguring;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        // An end group tag ends this message's parse.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Tags other than 8 are kept as unknown fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The last occurrence of field 1 in the input decides the flag.
            Reconfiguring = input.ReadBool();
            break;
          }
        }
      }
    }

  /// <summary>
  /// Backs the static Parser property and creates an empty reply for each parse.
  /// </summary>
  private static readonly pb::MessageParser<SetClaritySpectrumConfigReply> _parser = new pb::MessageParser<SetClaritySpectrumConfigReply>(() => new SetClaritySpectrumConfigReply());
}

#endregion

}

#endregion Designer generated code
