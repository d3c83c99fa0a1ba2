#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Onsite {

#region Messages
/// <summary>
/// Core status message that the server can send to clients.
/// This contains all of the initial current status information
/// that a new client would need to connect to a server. This
/// message is also sent as a keep-alive of sorts, so that no other
/// status messages must be sent so long as HTs remain unchanged
/// and there are no errors to report.
/// </summary>
public sealed partial class StatusEvent : pb::IMessage<StatusEvent>
    , pb::IBufferMessage
{
    private static readonly pb::MessageParser<StatusEvent> _parser = new pb::MessageParser<StatusEvent>(() => new StatusEvent());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<StatusEvent> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Onsite.OnsiteApiReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StatusEvent() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StatusEvent Clone() {
      return new StatusEvent(this);
    }

    /// <summary>Field number for the "hardware_info" field.</summary>
    public const int HardwareInfoFieldNumber = 1;
    /// <summary>
    /// If included, the entire current HT hardware state
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HardwareInfoState HardwareInfo {
      get { return seCase_ == SeOneofCase.HardwareInfo ? (HardwareInfoState) se_ : null; }
      set {
        se_ = value;
        seCase_ = value == null ? SeOneofCase.None : SeOneofCase.HardwareInfo;
      }
    }

    /// <summary>Field number for the "server_status" field.</summary>
    public const int ServerStatusFieldNumber = 2;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ServerStatus ServerStatus {
      get { return seCase_ == SeOneofCase.ServerStatus ? (ServerStatus) se_ : null; }
      set {
        se_ = value;
        seCase_ = value == null ? SeOneofCase.None : SeOneofCase.ServerStatus;
      }
    }

    /// <summary>Field number for the "keep_alive" field.</summary>
    public const int KeepAliveFieldNumber = 3;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public KeepAlive KeepAlive {
      get { return seCase_ == SeOneofCase.KeepAlive ? (KeepAlive) se_ : null; }
      set {
        se_ = value;
        seCase_ = value == null ? SeOneofCase.None : SeOneofCase.KeepAlive;
      }
    }

    /// <summary>Field number for the "usb_devices" field.</summary>
    public const int UsbDevicesFieldNumber = 4;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public UsbDevices UsbDevices {
      get { return seCase_ == SeOneofCase.UsbDevices ? (UsbDevices) se_ : null; }
      set {
        se_ = value;
        seCase_ = value == null ? SeOneofCase.None : SeOneofCase.UsbDevices;
      }
    }

    private object se_;
    /// <summary>Enum of possible cases for the "se" oneof.</summary>
    public enum SeOneofCase {
      None = 0,
      HardwareInfo = 1,
      ServerStatus = 2,
      KeepAlive = 3,
      UsbDevices = 4,
    }
    private SeOneofCase seCase_ = SeOneofCase.None;
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SeOneofCase SeCase {
      get { return seCase_; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearSe() {
      seCase_ = SeOneofCase.None;
      se_ = null;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as StatusEvent);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(StatusEvent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!Equals(HardwareInfo, other.HardwareInfo)) return false;
      if (!Equals(ServerStatus, other.ServerStatus)) return false;
      if (!Equals(KeepAlive, other.KeepAlive)) return false;
      if (!Equals(UsbDevices, other.UsbDevices)) return false;
      if (SeCase != other.SeCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (seCase_ == SeOneofCase.HardwareInfo) hash ^= HardwareInfo.GetHashCode();
      if (seCase_ == SeOneofCase.ServerStatus) hash ^= ServerStatus.GetHashCode();
      if (seCase_ == SeOneofCase.KeepAlive) hash ^= KeepAlive.GetHashCode();
      if (seCase_ == SeOneofCase.UsbDevices) hash ^= UsbDevices.GetHashCode();
      hash ^= (int) seCase_;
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
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (seCase_ == SeOneofCase.HardwareInfo) {
        output.WriteRawTag(10);
        output.WriteMessage(HardwareInfo);
      }
      if (seCase_ == SeOneofCase.ServerStatus) {
        output.WriteRawTag(18);
        output.WriteMessage(ServerStatus);
      }
      if (seCase_ == SeOneofCase.KeepAlive) {
        output.WriteRawTag(26);
        output.WriteMessage(KeepAlive);
      }
      if (seCase_ == SeOneofCase.UsbDevices) {
        output.WriteRawTag(34);
        output.WriteMessage(UsbDevices);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (seCase_ == SeOneofCase.HardwareInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HardwareInfo);
      }
      if (seCase_ == SeOneofCase.ServerStatus) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ServerStatus);
      }
      if (seCase_ == SeOneofCase.KeepAlive) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(KeepAlive);
      }
      if (seCase_ == SeOneofCase.UsbDevices) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UsbDevices);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(StatusEvent other) {
      if (other == null) {
        return;
      }
      switch (other.SeCase) {
        case SeOneofCase.HardwareInfo:
          if (HardwareInfo == null) {
            HardwareInfo = new HardwareInfoState();
          }
          HardwareInfo.MergeFrom(other.HardwareInfo);
          break;
        case SeOneofCase.ServerStatus:
          if (ServerStatus == null) {
            ServerStatus = new ServerStatus();
          }
          ServerStatus.MergeFrom(other.ServerStatus);
          break;
        case SeOneofCase.KeepAlive:
          if (KeepAlive == null) {
            KeepAlive = new KeepAlive();
          }
          KeepAlive.MergeFrom(other.KeepAlive);
          break;
        case SeOneofCase.UsbDevices:
          if (UsbDevices == null) {
            UsbDevices = new UsbDevices();
          }
          UsbDevices.MergeFrom(other.UsbDevices);
          break;
      }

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
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            HardwareInfoState subBuilder = new HardwareInfoState();
            if (seCase_ == SeOneofCase.HardwareInfo) {
              subBuilder.MergeFrom(HardwareInfo);
            }
            input.ReadMessage(subBuilder);
            HardwareInfo = subBuilder;
            break;
          }
          case 18: {
            ServerStatus subBuilder = new ServerStatus();
            if (seCase_ == SeOneofCase.ServerStatus) {
              subBuilder.MergeFrom(ServerStatus);
            }
            input.ReadMessage(subBuilder);
            ServerStatus = subBuilder;
            break;
          }
          case 26: {
            KeepAlive subBuilder = new KeepAlive();
            if (seCase_ == SeOneofCase.KeepAlive) {
              subBuilder.MergeFrom(KeepAlive);
            }
            input.ReadMessage(subBuilder);
            KeepAlive = subBuilder;
            break;
          }
          case 34: {
            UsbDevices subBuilder = new UsbDevices();
            if (seCase_ == SeOneofCase.UsbDevices) {
              subBuilder.MergeFrom(UsbDevices);
            }
            input.ReadMessage(subBuilder);
            UsbDevices = subBuilder;
            break;
          }
        }
      }
    }
  }

#endregion
}

#pragma warning restore 1591, 0612, 3021, 8981
#endregion Designer generated code
