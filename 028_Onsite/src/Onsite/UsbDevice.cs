/*
 * Holds one USB device record (a serial string, a kind enum and six unsigned integers) as a
 * protobuf message and converts it to and from the protobuf wire format. Writing goes from WriteTo
 * into the buffer-based InternalWriteTo, and CalculateSize must predict exactly the bytes that
 * method emits. Reading goes from MergeFrom(CodedInputStream) into InternalMergeFrom, which
 * dispatches on each tag and keeps tags it does not recognise in _unknownFields so they are
 * written back out later. Fields at their default (zero, Unknown, or a null serial) are skipped
 * when writing, sizing, hashing and merging, so only the serial can tell "set to default" apart
 * from "absent".
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Onsite {

  #region Messages
  public sealed class UsbDevice : pb::IMessage<UsbDevice>, pb::IBufferMessage {
    /// <summary>
    /// Each parse gets a fresh empty instance from this factory, and the bytes are then merged into
    /// it.
    /// </summary>
    private static readonly pb::MessageParser<UsbDevice> _parser = new pb::MessageParser<UsbDevice>(() => new UsbDevice());
    /// <summary>
    /// Stays null until a tag that no case matches is read or merged in, so messages without such
    /// data carry no extra set.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<UsbDevice> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The index is this message's position in the reflection descriptor's message list, which
      // ties this class to the first message declared there.
      get { return global::Onsite.OnsiteReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public UsbDevice() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public UsbDevice(UsbDevice other) : this() {
      // Every field is a value type or an immutable string, so plain assignment gives an
      // independent copy; only the unknown-field set needs cloning.
      serialNumber_ = other.serialNumber_;
      deviceKind_ = other.deviceKind_;
      classCode_ = other.classCode_;
      subClass_ = other.subClass_;
      vid_ = other.vid_;
      pid_ = other.pid_;
      bus_ = other.bus_;
      address_ = other.address_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public UsbDevice Clone() {
      return new UsbDevice(this);
    }

    /// <summary>Field number for the "serial_number" field.</summary>
    public const int SerialNumberFieldNumber = 1;
    /// <summary>
    /// Null means unset; this is how presence is tracked, so an explicitly assigned "" is still
    /// written while null is not.
    /// </summary>
    private string serialNumber_;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string SerialNumber {
      // An unset serial reads as "", so callers must use HasSerialNumber to tell unset from empty.
      get { return serialNumber_ ?? ""; }
      set {
        // Null is rejected here; ClearSerialNumber is the only way back to the unset state.
        serialNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }
    /// <summary>Gets whether the serial_number field is set</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSerialNumber {
      get { return serialNumber_ != null; }
    }
    /// <summary>Clears the value of the serial_number field</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSerialNumber() {
      serialNumber_ = null;
    }

    /// <summary>Field number for the "device_kind" field.</summary>
    public const int DeviceKindFieldNumber = 2;
    /// <summary>
    /// Unknown is the default and counts as absent, so it is never written, hashed or merged over
    /// another value.
    /// </summary>
    private global::Onsite.UsbDeviceKind deviceKind_ = global::Onsite.UsbDeviceKind.Unknown;
    /// <summary>
    ///USB device kind
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Onsite.UsbDeviceKind DeviceKind {
      get { return deviceKind_; }
      set {
        deviceKind_ = value;
      }
    }

    /// <summary>Field number for the "class_code" field.</summary>
    public const int ClassCodeFieldNumber = 3;
    /// <summary>
    /// Like the other uint fields below, zero counts as absent and is never written or merged.
    /// </summary>
    private uint classCode_;
    /// <summary>
    ///USB device class code
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint ClassCode {
      get { return classCode_; }
      set {
        classCode_ = value;
      }
    }

    /// <summary>Field number for the "sub_class_code" field.</summary>
    public const int SubClassCodeFieldNumber = 4;
    private uint subClass_;
    /// <summary>
    ///USB device sub class
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint SubClassCode {
      get { return subClass_; }
      set {
        subClass_ = value;
      }
    }

    /// <summary>Field number for the "vid" field.</summary>
    public const int VidFieldNumber = 5;
    private uint vid_;
    /// <summary>
    ///USB device idVendor
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Vid {
      get { return vid_; }
      set {
        vid_ = value;
      }
    }

    /// <summary>Field number for the "pid" field.</summary>
    public const int PidFieldNumber = 6;
    private uint pid_;
    /// <summary>
    ///USB device idProduct
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Pid {
      get { return pid_; }
      set {
        pid_ = value;
      }
    }

    /// <summary>Field number for the "bus" field.</summary>
    public const int BusFieldNumber = 7;
    private uint bus_;
    /// <summary>
    ///USB device bus
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Bus {
      get { return bus_; }
      set {
        bus_ = value;
      }
    }

    /// <summary>Field number for the "address" field.</summary>
    public const int AddressFieldNumber = 8;
    private uint address_;
    /// <summary>
    ///USB device address
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint Address {
      get { return address_; }
      set {
        address_ = value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as UsbDevice);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(UsbDevice other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The getter maps null to "", so an unset serial and one set to "" compare equal even though
      // only the second is serialized.
      if (SerialNumber != other.SerialNumber) return false;
      if (DeviceKind != other.DeviceKind) return false;
      if (ClassCode != other.ClassCode) return false;
      if (SubClassCode != other.SubClassCode) return false;
      if (Vid != other.Vid) return false;
      if (Pid != other.Pid) return false;
      if (Bus != other.Bus) return false;
      if (Address != other.Address) return false;
      // Unknown fields take part, so two messages with identical known fields but different
      // unrecognised data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Fields at their default add nothing to the XOR. Because uint hashes are the values
      // themselves, Vid 5 with Pid 7 hashes the same as Vid 7 with Pid 5.
      if (HasSerialNumber) hash ^= SerialNumber.GetHashCode();
      if (DeviceKind != global::Onsite.UsbDeviceKind.Unknown) hash ^= DeviceKind.GetHashCode();
      if (ClassCode != 0) hash ^= ClassCode.GetHashCode();
      if (SubClassCode != 0) hash ^= SubClassCode.GetHashCode();
      if (Vid != 0) hash ^= Vid.GetHashCode();
      if (Pid != 0) hash ^= Pid.GetHashCode();
      if (Bus != 0) hash ^= Bus.GetHashCode();
      if (Address != 0) hash ^= Address.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text intended for logs and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasSerialNumber) {
        // Each tag is field number shifted left by three, OR the wire type: 10 is field 1 with
        // type 2 (length-delimited), 16 is field 2 with type 0 (varint), and so on up to 64 for
        // field 8.
        output.WriteRawTag(10);
        output.WriteString(SerialNumber);
      }
      if (DeviceKind != global::Onsite.UsbDeviceKind.Unknown) {
        output.WriteRawTag(16);
        output.WriteEnum((int) DeviceKind);
      }
      if (ClassCode != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(ClassCode);
      }
      if (SubClassCode != 0) {
        output.WriteRawTag(32);
        output.WriteUInt32(SubClassCode);
      }
      if (Vid != 0) {
        output.WriteRawTag(40);
        output.WriteUInt32(Vid);
      }
      if (Pid != 0) {
        output.WriteRawTag(48);
        output.WriteUInt32(Pid);
      }
      if (Bus != 0) {
        output.WriteRawTag(56);
        output.WriteUInt32(Bus);
      }
      if (Address != 0) {
        output.WriteRawTag(64);
        output.WriteUInt32(Address);
      }
      if (_unknownFields != null) {
        // Unrecognised fields go out after the known ones, which keeps them in the output when
        // re-serialising.
        _unknownFields.WriteTo(ref output);
      }
    }


    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasSerialNumber) {
        // Every field number here is below 16, so each tag fits in one byte. ComputeStringSize
        // includes the length prefix, so a serial "AB" costs 1 + 1 + 2 = 4 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(SerialNumber);
      }
      if (DeviceKind != global::Onsite.UsbDeviceKind.Unknown) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DeviceKind);
      }
      if (ClassCode != 0) {
        // Varints grow with the value: a ClassCode of 300 needs two bytes, so the field costs 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ClassCode);
      }
      if (SubClassCode != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SubClassCode);
      }
      if (Vid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Vid);
      }
      if (Pid != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Pid);
      }
      if (Bus != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Bus);
      }
      if (Address != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Address);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(UsbDevice other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only set or non-default fields in other overwrite values here, so merging can never reset
      // a field back to zero or Unknown.
      if (other.HasSerialNumber) {
        SerialNumber = other.SerialNumber;
      }
      if (other.DeviceKind != global::Onsite.UsbDeviceKind.Unknown) {
        DeviceKind = other.DeviceKind;
      }
      if (other.ClassCode != 0) {
        ClassCode = other.ClassCode;
      }
      if (other.SubClassCode != 0) {
        SubClassCode = other.SubClassCode;
      }
      if (other.Vid != 0) {
        Vid = other.Vid;
      }
      if (other.Pid != 0) {
        Pid = other.Pid;
      }
      if (other.Bus != 0) {
        Bus = other.Bus;
      }
      if (other.Address != 0) {
        Address = other.Address;
      }
      // Unrecognised fields from other are combined with this message's own instead of replacing
      // them.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage hands control to InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so this returns and lets an enclosing parser
      // continue after it.
      if ((tag & 7) == 4) {
        return;
      }
      switch(tag) {
          default:
            // Any tag not matched below, including a known field number with an unexpected wire
            // type, is kept as an unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If a field appears more than once, the last value read wins.
            SerialNumber = input.ReadString();
            break;
          }
          case 16: {
            // The cast does not validate, so a number with no defined UsbDeviceKind member is
            // stored as is.
            DeviceKind = (global::Onsite.UsbDeviceKind) input.ReadEnum();
            break;
          }
          case 24: {
            // A zero read from the wire is stored but is then treated as absent when writing,
            // hashing or merging.
            ClassCode = input.ReadUInt32();
            break;
          }
          case 32: {
            SubClassCode = input.ReadUInt32();
            break;
          }
          case 40: {
            Vid = input.ReadUInt32();
            break;
          }
          case 48: {
            Pid = input.ReadUInt32();
            break;
          }
          case 56: {
            Bus = input.ReadUInt32();
            break;
          }
          case 64: {
            Address = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}
