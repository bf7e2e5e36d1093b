using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Romsg
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class ForceFieldInfo : IMessage<ForceFieldInfo>, IMessage, System.IEquatable<ForceFieldInfo>, IDeepCloneable<ForceFieldInfo>, IBufferMessage
    {
        private static readonly MessageParser<ForceFieldInfo> _parser = new MessageParser<ForceFieldInfo>(() => new ForceFieldInfo());
        private UnknownFieldSet _unknownFields;

        public const int UuidFieldNumber = 1;
        private uint uuid_;

        public const int RemoveFieldNumber = 2;
        private bool remove_;

        public const int ForceConfIdFieldNumber = 3;
        private uint forceConfId_;

        public const int CustomFieldFieldNumber = 4;
        private CustomForceField customField_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<ForceFieldInfo> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return MGSceneReflection.Descriptor.MessageTypes[71]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ForceFieldInfo()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ForceFieldInfo(ForceFieldInfo other) : this()
        {
            uuid_ = other.uuid_;
            remove_ = other.remove_;
            forceConfId_ = other.forceConfId_;
            customField_ = other.customField_ != null ? other.customField_.Clone() : null;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ForceFieldInfo Clone()
        {
            return new ForceFieldInfo(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint Uuid
        {
            get { return uuid_; }
            set { uuid_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Remove
        {
            get { return remove_; }
            set { remove_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public uint ForceConfId
        {
            get { return forceConfId_; }
            set { forceConfId_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public CustomForceField CustomField
        {
            get { return customField_; }
            set { customField_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as ForceFieldInfo);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(ForceFieldInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Uuid != other.Uuid) return false;
            if (Remove != other.Remove) return false;
            if (ForceConfId != other.ForceConfId) return false;
            if (!object.Equals(CustomField, other.CustomField)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Uuid != 0) hash ^= Uuid.GetHashCode();
            if (Remove) hash ^= Remove.GetHashCode();
            if (ForceConfId != 0) hash ^= ForceConfId.GetHashCode();
            if (customField_ != null) hash ^= CustomField.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Uuid != 0)
            {
                output.WriteRawTag(8);
                output.WriteUInt32(Uuid);
            }
            if (Remove)
            {
                output.WriteRawTag(16);
                output.WriteBool(Remove);
            }
            if (ForceConfId != 0)
            {
                output.WriteRawTag(24);
                output.WriteUInt32(ForceConfId);
            }
            if (customField_ != null)
            {
                output.WriteRawTag(34);
                output.WriteMessage(CustomField);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Uuid != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(Uuid);
            }
            if (Remove)
            {
                size += 1 + 1;
            }
            if (ForceConfId != 0)
            {
                size += 1 + CodedOutputStream.ComputeUInt32Size(ForceConfId);
            }
            if (customField_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(CustomField);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(ForceFieldInfo other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Uuid != 0)
            {
                Uuid = other.Uuid;
            }
            if (other.Remove)
            {
                Remove = other.Remove;
            }
            if (other.ForceConfId != 0)
            {
                ForceConfId = other.ForceConfId;
            }
            if (other.customField_ != null)
            {
                if (customField_ == null)
                {
                    CustomField = new CustomForceField();
                }
                CustomField.MergeFrom(other.CustomField);
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                    {
                        Uuid = input.ReadUInt32();
                        break;
                    }
                    case 16:
                    {
                        Remove = input.ReadBool();
                        break;
                    }
                    case 24:
                    {
                        ForceConfId = input.ReadUInt32();
                        break;
                    }
                    case 34:
                    {
                        if (customField_ == null)
                        {
                            CustomField = new CustomForceField();
                        }
                        input.ReadMessage(CustomField);
                        break;
                    }
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class ForceFieldNotify : IMessage<ForceFieldNotify>, IMessage, System.IEquatable<ForceFieldNotify>, IDeepCloneable<ForceFieldNotify>, IBufferMessage
    {
        private static readonly MessageParser<ForceFieldNotify> _parser = new MessageParser<ForceFieldNotify>(() => new ForceFieldNotify());
        private UnknownFieldSet _unknownFields;

        public const int ForceFieldsFieldNumber = 1;
        private static readonly FieldCodec<ForceFieldInfo> _repeated_forceFields_codec = FieldCodec.ForMessage(10, ForceFieldInfo.Parser);
        private readonly RepeatedField<ForceFieldInfo> forceFields_ = new RepeatedField<ForceFieldInfo>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<ForceFieldNotify> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return MGSceneReflection.Descriptor.MessageTypes[72]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ForceFieldNotify()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ForceFieldNotify(ForceFieldNotify other) : this()
        {
            forceFields_ = other.forceFields_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ForceFieldNotify Clone()
        {
            return new ForceFieldNotify(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RepeatedField<ForceFieldInfo> ForceFields
        {
            get { return forceFields_; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as ForceFieldNotify);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(ForceFieldNotify other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (!forceFields_.Equals(other.forceFields_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            hash ^= forceFields_.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            forceFields_.WriteTo(ref output, _repeated_forceFields_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            size += forceFields_.CalculateSize(_repeated_forceFields_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(ForceFieldNotify other)
        {
            if (other == null)
            {
                return;
            }
            forceFields_.Add(other.forceFields_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                    {
                        forceFields_.AddEntriesFrom(ref input, _repeated_forceFields_codec);
                        break;
                    }
                }
            }
        }
    }
}
