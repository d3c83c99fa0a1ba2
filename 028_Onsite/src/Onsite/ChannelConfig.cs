/*
 * Holds a protobuf message with two unsigned integers, a repeated list of Channel messages and an
 * optional string, and converts it to and from the protobuf wire format. Callers parse through the
 * static Parser or MergeFrom, and serialize through WriteTo, which hands off to InternalWriteTo.
 * CalculateSize walks the same fields under the same conditions, so its count matches the bytes
 * written. Fields not recognised on read are kept in _unknownFields and written back out, so a
 * parse and re-serialize round trip preserves them. Clone, Equals, GetHashCode and MergeFrom each
 * handle those unknown fields along with the four known ones.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Onsite {

	#region Messages
	public sealed class ChannelConfig : pb::IMessage<ChannelConfig>
	    , pb::IBufferMessage
	{

	    /// <summary>
	    /// The factory gives each parse a fresh empty instance to fill through MergeFrom.
	    /// </summary>
	    private static readonly pb::MessageParser<ChannelConfig> _parser = new pb::MessageParser<ChannelConfig>(() => new ChannelConfig());
	    /// <summary>
	    /// Stays null until an unknown field is read or merged in. Size, write and hash each check
	    /// for null before using it.
	    /// </summary>
	    private pb::UnknownFieldSet _unknownFields;

	    /// <summary>Field number for the "ch_dwell_time" field.</summary>
	    public const int ChDwellTimeFieldNumber = 1;
	    private uint chDwellTime_;

	    /// <summary>Field number for the "snap_len" field.</summary>
	    public const int SnapLenFieldNumber = 3;
	    private uint snapLen_;

	    /// <summary>Field number for the "channels" field.</summary>
	    public const int ChannelsFieldNumber = 4;
	    /// <summary>
	    /// 34 is the complete tag for field 4 with the length-delimited wire type: (4 &lt;&lt; 3) |
	    /// 2.
	    /// </summary>
	    private static readonly pb::FieldCodec<global::Onsite.Channel> _repeated_channels_codec = pb::FieldCodec.ForMessage(34, global::Onsite.Channel.Parser);

	    /// <summary>
	    /// Readonly and exposed only through a getter, so callers change the list's contents but
	    /// never replace the list itself.
	    /// </summary>
	    private readonly pbc::RepeatedField<global::Onsite.Channel> channels_ = new pbc::RepeatedField<global::Onsite.Channel>();

	    /// <summary>Field number for the "pcap_filter" field.</summary>
	    public const int PcapFilterFieldNumber = 5;
	    private static readonly string PcapFilterDefaultValue = "";

	    /// <summary>
	    /// Null means the field is unset, which is what HasPcapFilter tests. The two uint fields
	    /// have no such presence, and zero there counts as absent.
	    /// </summary>
	    private string pcapFilter_;

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public static pb::MessageParser<ChannelConfig> Parser { get { return _parser; } }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public static pbr::MessageDescriptor Descriptor {
	      // The descriptor is picked by position from the file descriptor's message types, at the
	      // index returned by ResourceArrayLoader.GetInt(27).
	      get { return DescriptorProvider.GetFileDescriptor().MessageTypes[ResourceArrayLoader.GetInt(27)]; }
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    pbr::MessageDescriptor pb::IMessage.Descriptor {
	      get { return Descriptor; }
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public ChannelConfig() {
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public ChannelConfig(ChannelConfig other) : this() {
	      chDwellTime_ = other.chDwellTime_;
	      snapLen_ = other.snapLen_;
	      // The list is cloned, not shared, so adding to or removing from the copy's list leaves
	      // the source's list unchanged.
	      channels_ = other.channels_.Clone();
	      pcapFilter_ = other.pcapFilter_;
	      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public ChannelConfig Clone() {
	      return new ChannelConfig(this);
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public uint ChDwellTime {
	      get { return chDwellTime_; }
	      set {
	        chDwellTime_ = value;
	      }
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public uint SnapLen {
	      get { return snapLen_; }
	      set {
	        snapLen_ = value;
	      }
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public pbc::RepeatedField<global::Onsite.Channel> Channels {
	      get { return channels_; }
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public string PcapFilter {
	        // Falls back to PcapFilterDefaultValue when unset, so the getter never returns null.
	        get { return pcapFilter_ ?? PcapFilterDefaultValue; }
	        set {
	            // A null value is rejected here. To unset the field, call ClearPcapFilter instead.
	            pcapFilter_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
	        }
	    }
	    /// <summary>Gets whether the "pcap_filter" field is set</summary>
	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public bool HasPcapFilter {
	        get { return pcapFilter_ != null; }
	    }
	    /// <summary>Clears the value of the "pcap_filter" field</summary>
	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public void ClearPcapFilter() {
	        pcapFilter_ = null;
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public override bool Equals(object other) {
	      return Equals(other as ChannelConfig);
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public bool Equals(ChannelConfig other) {
	      if (ReferenceEquals(other, null)) {
	        return false;
	      }
	      if (ReferenceEquals(other, this)) {
	        return true;
	      }
	      if (ChDwellTime != other.ChDwellTime) return false;
	      if (SnapLen != other.SnapLen) return false;
	      if(!channels_.Equals(other.channels_)) return false;
	      // Compares through the getter, so an unset filter and one set to PcapFilterDefaultValue
	      // compare equal here.
	      if (PcapFilter != other.PcapFilter) return false;
	      return Equals(_unknownFields, other._unknownFields);
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public override int GetHashCode() {
	      int hash = 1;
	      // Zero values are skipped, in the same way the writer omits them.
	      if (ChDwellTime != 0u) hash ^= ChDwellTime.GetHashCode();
	      if (SnapLen != 0u) hash ^= SnapLen.GetHashCode();
	      hash ^= channels_.GetHashCode();
	      if (HasPcapFilter) hash ^= PcapFilter.GetHashCode();
	      if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
	      return hash;
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public override string ToString() {
	      return pb::JsonFormatter.ToDiagnosticString(this);
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public void WriteTo(pb::CodedOutputStream output) {
	      output.WriteRawMessage(this);
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
	      // Tag 8 is field 1 as a varint: (1 << 3) | 0. A zero is not written, and a reader then
	      // sees zero by default.
	      if (ChDwellTime != 0u) {
	        output.WriteRawTag(8);
	        output.WriteUInt32(ChDwellTime);
	      }
	      if (SnapLen != 0u) {
	        output.WriteRawTag(24);
	        output.WriteUInt32(SnapLen);
	      }
	      // Each element goes out with tag 34 and a length prefix. An empty list writes nothing.
	      channels_.WriteTo(ref output, _repeated_channels_codec);
	      // Uses presence rather than value, so a filter that was explicitly set is written even
	      // when it equals the default.
	      if (HasPcapFilter) {
	        output.WriteRawTag(42);
	        output.WriteString(PcapFilter);
	      }
	      if (_unknownFields != null) {
	        _unknownFields.WriteTo(ref output);
	      }
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public int CalculateSize() {
	      int size = 0;
	      if (ChDwellTime != 0u) {
	        // One byte for the tag plus the varint length. For example, ChDwellTime = 300 needs
	        // two varint bytes, giving 3.
	        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ChDwellTime);
	      }
	      if (SnapLen != 0u) {
	        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SnapLen);
	      }
	      size += channels_.CalculateSize(_repeated_channels_codec);
	      if (HasPcapFilter) {
	        size += 1 + pb::CodedOutputStream.ComputeStringSize(PcapFilter);
	      }
	      if (_unknownFields != null) {
	        size += _unknownFields.CalculateSize();
	      }
	      return size;
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public void MergeFrom(ChannelConfig other) {
	      if (ReferenceEquals(other, null)) {
	        return;
	      }
	      // Only nonzero values are copied, so a merge can never reset a field here back to zero.
	      if (other.ChDwellTime != 0) {
	        ChDwellTime = other.ChDwellTime;
	      }
	      if (other.SnapLen != 0) {
	        SnapLen = other.SnapLen;
	      }
	      // The other message's channels are appended after the existing ones, not put in their
	      // place.
	      channels_.Add(other.channels_);
	      if (other.HasPcapFilter) {
	        PcapFilter = other.PcapFilter;
	      }
	      // Unknown fields from both messages are combined rather than replaced.
	      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    public void MergeFrom(pb::CodedInputStream input) {
	      input.ReadRawMessage(this);
	    }

	    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
	      uint tag;
	      while ((tag = input.ReadTag()) != 0) {
	        // Wire type 4 marks an end-group. Returning here stops parsing when this message is
	        // read as a group and leaves that tag for the caller.
	        if ((tag & 7) == 4) {
	          return;
	        }
	        switch(tag) {
	          default:
	            // Unrecognised tags are kept here, including a known field number that arrives
	            // with an unexpected wire type.
	            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
	            break;
	          case 8: {
	            ChDwellTime = input.ReadUInt32();
	            break;
	          }
	          case 24: {
	            SnapLen = input.ReadUInt32();
	            break;
	          }
	          case 34: {
	            // AddEntriesFrom appends, so repeated occurrences of field 4 in the input
	            // accumulate.
	            channels_.AddEntriesFrom(ref input, _repeated_channels_codec);
	            break;
	          }
	          case 42: {
	            // If the string field occurs more than once, each read overwrites the last, so the
	            // final occurrence wins.
	            PcapFilter = input.ReadString();
	            break;
	          }
	        }
	      }
	    }
	}

	#endregion

}

#endregion Designer generated code
