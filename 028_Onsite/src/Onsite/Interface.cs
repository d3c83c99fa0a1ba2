/*
 * Holds one network interface record (identity strings, a regulatory-domain flag and value, PCI
 * location strings, and up to three optional band sub-messages) and converts it to and from the
 * protobuf binary wire format. Writing goes from WriteTo into InternalWriteTo, which emits only
 * fields that differ from their defaults; CalculateSize must predict exactly those bytes. Reading
 * goes from Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on each
 * tag and keeps unrecognized ones in _unknownFields. Equality, hashing, cloning and merging all
 * walk the same nine fields, plus the unknown-field set, so a new field has to be added to each of
 * them.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021, 8981
namespace Onsite {

  #region Messages
  /// <summary>
  /// Represents a single Wi-Fi network interface on the system.
  /// Includes its identity, regulatory domain, and the capabilities of its
  /// supported frequency bands (2.4 GHz, 5 GHz, and 6 GHz).
  /// </summary>
  public sealed class Interface : pb::IMessage<Interface>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory gives each parse its own fresh, empty Interface to merge bytes into.
    /// </summary>
    private static readonly pb::MessageParser<Interface> _parser = new pb::MessageParser<Interface>(() => new Interface());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in; it is written back out on
    /// serialization, so fields this type doesn't know survive a read-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Interface> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 selects the third message type declared in the descriptor of the file this type
      // belongs to.
      get { return global::Onsite.InterfaceReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Constructs a new Interface.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Interface() {
    }

    /// <summary>
    /// Creates a deep copy of another Interface.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Interface(Interface other) : this() {
      // Strings are immutable, so sharing them with the source is enough.
      id_ = other.id_;
      mac_ = other.mac_;
      canSetRegulatoryDomain_ = other.canSetRegulatoryDomain_;
      regulatoryDomain_ = other.regulatoryDomain_;
      // Each band gets its own Clone, so changing a band on the copy leaves the source's band
      // untouched; a null band stays null.
      band24_ = other.band24_ != null ? other.band24_.Clone() : null;
      band5_ = other.band5_ != null ? other.band5_.Clone() : null;
      band6_ = other.band6_ != null ? other.band6_.Clone() : null;
      pciSlot_ = other.pciSlot_;
      pciId_ = other.pciId_;
      // The unknown-field set is also cloned instead of shared.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Interface Clone() {
      return new Interface(this);
    }

    /// <summary>Field number for the "Id" field.</summary>
    public const int IdFieldNumber = 1;
    private string id_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Id {
      get { return id_; }
      set {
        // Assigning null throws ArgumentNullException, so the getter never returns null; an empty
        // string is the unset state.
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Mac" field.</summary>
    public const int MacFieldNumber = 2;
    private string mac_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Mac {
      get { return mac_; }
      set {
        mac_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "CanSetRegulatoryDomain" field.</summary>
    public const int CanSetRegulatoryDomainFieldNumber = 3;
    private bool canSetRegulatoryDomain_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool CanSetRegulatoryDomain {
      get { return canSetRegulatoryDomain_; }
      set {
        canSetRegulatoryDomain_ = value;
      }
    }

    /// <summary>Field number for the "RegulatoryDomain" field.</summary>
    public const int RegulatoryDomainFieldNumber = 4;
    private string regulatoryDomain_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string RegulatoryDomain {
      get { return regulatoryDomain_; }
      set {
        regulatoryDomain_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Band24" field.</summary>
    public const int Band24FieldNumber = 5;
    private global::Onsite.BandFeatures band24_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Onsite.BandFeatures Band24 {
      get { return band24_; }
      set {
        // Unlike the string setters, null is accepted here and means the band is absent; nothing
        // is written for it.
        band24_ = value;
      }
    }

    /// <summary>Field number for the "Band5" field.</summary>
    public const int Band5FieldNumber = 6;
    private global::Onsite.BandFeatures band5_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Onsite.BandFeatures Band5 {
      get { return band5_; }
      set {
        band5_ = value;
      }
    }

    /// <summary>Field number for the "Band6" field.</summary>
    public const int Band6FieldNumber = 7;
    private global::Onsite.BandFeatures band6_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Onsite.BandFeatures Band6 {
      get { return band6_; }
      set {
        band6_ = value;
      }
    }

    /// <summary>Field number for the "PciSlot" field.</summary>
    public const int PciSlotFieldNumber = 8;
    private string pciSlot_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PciSlot {
      get { return pciSlot_; }
      set {
        pciSlot_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "PciId" field.</summary>
    public const int PciIdFieldNumber = 9;
    private string pciId_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PciId {
      get { return pciId_; }
      set {
        pciId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-Interface argument becomes null through the cast and so compares as unequal.
      return Equals(other as Interface);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Interface other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      if (Mac != other.Mac) return false;
      if (CanSetRegulatoryDomain != other.CanSetRegulatoryDomain) return false;
      if (RegulatoryDomain != other.RegulatoryDomain) return false;
      // object.Equals treats two null bands as equal and compares non-null bands by value.
      if (!object.Equals(Band24, other.Band24)) return false;
      if (!object.Equals(Band5, other.Band5)) return false;
      if (!object.Equals(Band6, other.Band6)) return false;
      if (PciSlot != other.PciSlot) return false;
      if (PciId != other.PciId) return false;
      // Two messages with the same known fields are still unequal if they carry different unknown
      // fields.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Only non-default fields are mixed in, so a field left at its default and one explicitly
      // set to the default hash the same, which matches how Equals compares them.
      int hash = 1;
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (Mac.Length != 0) hash ^= Mac.GetHashCode();
      if (CanSetRegulatoryDomain != false) hash ^= CanSetRegulatoryDomain.GetHashCode();
      if (RegulatoryDomain.Length != 0) hash ^= RegulatoryDomain.GetHashCode();
      if (band24_ != null) hash ^= Band24.GetHashCode();
      if (band5_ != null) hash ^= Band5.GetHashCode();
      if (band6_ != null) hash ^= Band6.GetHashCode();
      if (PciSlot.Length != 0) hash ^= PciSlot.GetHashCode();
      if (PciId.Length != 0) hash ^= PciId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields holding their default (empty string, false, null band) are skipped entirely, so an
      // all-default message encodes to zero bytes.
      if (Id.Length != 0) {
        // Each tag is the field number shifted left three bits, OR'd with the wire type: Id is
        // field 1, length-delimited type 2, so 1<<3|2 = 10.
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (Mac.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Mac);
      }
      if (CanSetRegulatoryDomain != false) {
        // Wire type 0 (varint) for a bool: field 3 gives 3<<3|0 = 24.
        output.WriteRawTag(24);
        output.WriteBool(CanSetRegulatoryDomain);
      }
      if (RegulatoryDomain.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(RegulatoryDomain);
      }
      if (band24_ != null) {
        // Band24 is field 5 with a length prefix: 5<<3|2 = 42.
        output.WriteRawTag(42);
        output.WriteMessage(Band24);
      }
      if (band5_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(Band5);
      }
      if (band6_ != null) {
        output.WriteRawTag(58);
        output.WriteMessage(Band6);
      }
      if (PciSlot.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(PciSlot);
      }
      if (PciId.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(PciId);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after all known ones, in the order they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The result must equal the byte count InternalWriteTo produces, because an enclosing
      // message uses it as this message's length prefix.
      int size = 0;
      if (Id.Length != 0) {
        // The leading 1 is the tag byte: every field number here is below 16, so its tag fits in
        // one varint byte; ComputeStringSize adds the length prefix and the UTF-8 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (Mac.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Mac);
      }
      if (CanSetRegulatoryDomain != false) {
        // One tag byte plus one byte for the varint-encoded true.
        size += 1 + 1;
      }
      if (RegulatoryDomain.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(RegulatoryDomain);
      }
      if (band24_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Band24);
      }
      if (band5_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Band5);
      }
      if (band6_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Band6);
      }
      if (PciSlot.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PciSlot);
      }
      if (PciId.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PciId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Interface other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-empty strings overwrite, so an empty string in other can't clear a value here.
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      if (other.Mac.Length != 0) {
        Mac = other.Mac;
      }
      // Only true is copied, so a false in other never resets a true here.
      if (other.CanSetRegulatoryDomain != false) {
        CanSetRegulatoryDomain = other.CanSetRegulatoryDomain;
      }
      if (other.RegulatoryDomain.Length != 0) {
        RegulatoryDomain = other.RegulatoryDomain;
      }
      if (other.band24_ != null) {
        // A missing band is created empty first so other's band can merge into it field by field
        // instead of replacing it.
        if (band24_ == null) {
          Band24 = new global::Onsite.BandFeatures();
        }
        Band24.MergeFrom(other.Band24);
      }
      if (other.band5_ != null) {
        if (band5_ == null) {
          Band5 = new global::Onsite.BandFeatures();
        }
        Band5.MergeFrom(other.Band5);
      }
      if (other.band6_ != null) {
        if (band6_ == null) {
          Band6 = new global::Onsite.BandFeatures();
        }
        Band6.MergeFrom(other.Band6);
      }
      if (other.PciSlot.Length != 0) {
        PciSlot = other.PciSlot;
      }
      if (other.PciId.Length != 0) {
        PciId = other.PciId;
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits hold the wire type; type 4 ends a group, so this message stops
        // reading at that point.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag without a matching case is stored in _unknownFields rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When a field appears more than once in the input, the last value read wins.
            Id = input.ReadString();
            break;
          }
          case 18: {
            Mac = input.ReadString();
            break;
          }
          case 24: {
            CanSetRegulatoryDomain = input.ReadBool();
            break;
          }
          case 34: {
            RegulatoryDomain = input.ReadString();
            break;
          }
          case 42: {
            // When the same band tag appears again, its bytes merge into the band object already
            // built instead of replacing it.
            if (band24_ == null) {
              Band24 = new global::Onsite.BandFeatures();
            }
            // The band field itself is filled in place; it was just created above if it was null.
            input.ReadMessage(band24_);
            break;
          }
          case 50: {
            if (band5_ == null) {
              Band5 = new global::Onsite.BandFeatures();
            }
            input.ReadMessage(band5_);
            break;
          }
          case 58: {
            if (band6_ == null) {
              Band6 = new global::Onsite.BandFeatures();
            }
            input.ReadMessage(band6_);
            break;
          }
          case 66: {
            PciSlot = input.ReadString();
            break;
          }
          case 74: {
            // Field 9 with wire type 2 gives 9<<3|2 = 74, matching the tag InternalWriteTo emits
            // for PciId.
            PciId = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

}
