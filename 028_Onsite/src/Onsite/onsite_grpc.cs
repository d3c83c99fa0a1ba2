using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;

namespace Onsite
{
    public sealed class InfoRequest : IMessage<InfoRequest>, IMessage, IEquatable<InfoRequest>, IDeepCloneable<InfoRequest>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        private static readonly MessageParser<InfoRequest> _parser = new MessageParser<InfoRequest>(() => new InfoRequest());

        [GeneratedCode("protoc", null)]
        public static MessageParser<InfoRequest> Parser => _parser;

        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get
            {
                return OnsiteReflection.Descriptor.MessageTypes[0];
            }
        }

        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get
            {
                return Descriptor;
            }
        }

        [GeneratedCode("protoc", null)]
        public InfoRequest()
        {
        }

        [GeneratedCode("protoc", null)]
        public InfoRequest(InfoRequest other)
            : this()
        {
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [GeneratedCode("protoc", null)]
        public InfoRequest Clone()
        {
            return new InfoRequest(this);
        }

        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as InfoRequest);
        }

        [GeneratedCode("protoc", null)]
        public bool Equals(InfoRequest other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(other, this))
            {
                return true;
            }

            return object.Equals(_unknownFields, other._unknownFields);
        }

        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;

            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [GeneratedCode("protoc", null)]
        public void MergeFrom(InfoRequest other)
        {
            if (other != null)
            {
                _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
            }
        }

        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7u) == 4)
                {
                    break;
                }

                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }

    public sealed class InfoReply : IMessage<InfoReply>, IMessage, IEquatable<InfoReply>, IDeepCloneable<InfoReply>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        public const int ModelFieldNumber = 1;

        public const int InterfacesFieldNumber = 2;

        public const int VersionFieldNumber = 3;

        public const int FirmwareVersionFieldNumber = 4;

        public const int ServerStatusFieldNumber = 5;

        private static readonly MessageParser<InfoReply> _parser = new MessageParser<InfoReply>(() => new InfoReply());

        private static readonly FieldCodec<Interface> _interfacesCodec = FieldCodec.ForMessage(18u, Interface.Parser);

        [GeneratedCode("protoc", null)]
        public static MessageParser<InfoReply> Parser => _parser;

        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get
            {
                return OnsiteReflection.Descriptor.MessageTypes[1];
            }
        }

        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get
            {
                return Descriptor;
            }
        }

        private string model_ = "";

        private readonly RepeatedField<Interface> interfaces_ = new RepeatedField<Interface>();

        private string version_ = "";

        private string firmwareVersion_ = "";

        [GeneratedCode("protoc", null)]
        public InfoReply()
        {
        }

        [GeneratedCode("protoc", null)]
        public InfoReply(InfoReply other)
            : this()
        {
            model_ = other.model_;
            interfaces_ = other.interfaces_.Clone();
            version_ = other.version_;
            firmwareVersion_ = other.firmwareVersion_;
            if (other.serverStatus_ != null)
            {
                serverStatus_ = other.serverStatus_.Clone();
            }
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [GeneratedCode("protoc", null)]
        public InfoReply Clone()
        {
            return new InfoReply(this);
        }

        [GeneratedCode("protoc", null)]
        public string Model
        {
            get
            {
                return model_;
            }
            set
            {
                model_ = ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [GeneratedCode("protoc", null)]
        public RepeatedField<Interface> Interfaces
        {
            get
            {
                return interfaces_;
            }
        }

        [GeneratedCode("protoc", null)]
        public string Version
        {
            get
            {
                return version_;
            }
            set
            {
                version_ = ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [GeneratedCode("protoc", null)]
        public string FirmwareVersion
        {
            get
            {
                return firmwareVersion_;
            }
            set
            {
                firmwareVersion_ = ProtoPreconditions.CheckNotNull(value, "value");
            }
        }
        private ServerStatus serverStatus_;

        [GeneratedCode("protoc", null)]
        public ServerStatus ServerStatus
        {
            get
            {
                return serverStatus_;
            }
            set
            {
                serverStatus_ = value;
            }
        }

        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as InfoReply);
        }

        [GeneratedCode("protoc", null)]
        public bool Equals(InfoReply other)
        {
            if (other == null)
            {
                return false;
            }

            if (object.ReferenceEquals(other, this))
            {
                return true;
            }

            if (Model != other.Model)
            {
                return false;
            }

            if (!Interfaces.Equals(other.Interfaces))
            {
                return false;
            }

            if (Version != other.Version)
            {
                return false;
            }

            if (FirmwareVersion != other.FirmwareVersion)
            {
                return false;
            }

            if (!object.Equals(ServerStatus, other.ServerStatus))
            {
                return false;
            }

            return object.Equals(_unknownFields, other._unknownFields);
        }

        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int num1 = 1;
            if (Model.Length != 0)
            {
                num1 ^= Model.GetHashCode();
            }
            num1 = num1 ^ Interfaces.GetHashCode();

            if (Version.Length >= 1)
            {
                num1 ^= Version.GetHashCode();
            }

            if (FirmwareVersion.Length >= 1)
            {
                num1 ^= FirmwareVersion.GetHashCode();
            }

            if (serverStatus_ != null)
            {
                num1 ^= ServerStatus.GetHashCode();
            }

            if (_unknownFields != null)
            {
                num1 ^= _unknownFields.GetHashCode();
            }
            return num1;
        }

        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Model.Length >= 1)
            {
                output.WriteRawTag(10);
                output.WriteString(Model);
            }
            interfaces_.WriteTo(ref output, _interfacesCodec);
            if (Version.Length >= 1)
            {
                output.WriteRawTag(26);
                output.WriteString(Version);
            }
            if (FirmwareVersion.Length >= 1)
            {
                output.WriteRawTag(34);
                output.WriteString(FirmwareVersion);
            }
            if (serverStatus_ != null)
            {
                output.WriteRawTag(42);
                output.WriteMessage(ServerStatus);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int num = 0;

            if (Model.Length >= 1)
            {
                num += 1 + CodedOutputStream.ComputeStringSize(Model);
            }
            num += interfaces_.CalculateSize(_interfacesCodec);

            if (Version.Length >= 1)
            {
                num += 1 + CodedOutputStream.ComputeStringSize(Version);
            }
            if (FirmwareVersion.Length >= 1)
            {
                num += 1 + CodedOutputStream.ComputeStringSize(FirmwareVersion);
            }
            if (serverStatus_ != null)
            {
                num += 1 + CodedOutputStream.ComputeMessageSize(ServerStatus);
            }

            if (_unknownFields != null)
            {
                num += _unknownFields.CalculateSize();
            }
            return num;
        }

        [GeneratedCode("protoc", null)]
        public void MergeFrom(InfoReply other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Model.Length != 0)
            {
                Model = other.Model;
            }
            interfaces_.Add(other.interfaces_);
            if (other.Version.Length != 0)
            {
                Version = other.Version;
            }

            if (other.FirmwareVersion.Length != 0)
            {
                FirmwareVersion = other.FirmwareVersion;
            }

            if (other.serverStatus_ != null)
            {
                if (serverStatus_ == null)
                {
                    ServerStatus = new ServerStatus();
                }
                ServerStatus.MergeFrom(other.ServerStatus);
            }

            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint num;
            while ((num = input.ReadTag()) != 0)
            {
                if ((num & 7u) == 4)
                {
                    break;
                }
                switch (num)
                {
                    case 10u:
                        Model = input.ReadString();
                        continue;
                    case 18u:
                        {
                            interfaces_.AddEntriesFrom(ref input, _interfacesCodec);
                            continue;
                        }
                    case 26u:
                        Version = input.ReadString();
                        continue;
                    case 34u:
                        FirmwareVersion = input.ReadString();
                        continue;
                    case 42u:
                        {
                            if (serverStatus_ == null)
                            {
                                ServerStatus = new ServerStatus();
                            }

                            input.ReadMessage(ServerStatus);
                            continue;
                        }
                }

                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
        }
    }
}
