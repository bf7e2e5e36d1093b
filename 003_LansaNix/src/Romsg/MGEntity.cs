using System.CodeDom.Compiler;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

#nullable disable

namespace Romsg
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class EntityReliveInviteAcceptResp : pb::IMessage<EntityReliveInviteAcceptResp>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<EntityReliveInviteAcceptResp> _parser =
            new pb::MessageParser<EntityReliveInviteAcceptResp>(() => new EntityReliveInviteAcceptResp());

        private pb::UnknownFieldSet _unknownFields;

        public const int ResultFieldNumber = 1;
        private int result_;

        public const int SourceEntityIDFieldNumber = 2;
        private long sourceEntityID_;

        public const int TargetEntityIDFieldNumber = 3;
        private long targetEntityID_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<EntityReliveInviteAcceptResp> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor => MGEntityReflection.Descriptor.MessageTypes[32];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveInviteAcceptResp()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveInviteAcceptResp(EntityReliveInviteAcceptResp other) : this()
        {
            result_ = other.result_;
            sourceEntityID_ = other.sourceEntityID_;
            targetEntityID_ = other.targetEntityID_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveInviteAcceptResp Clone()
        {
            return new EntityReliveInviteAcceptResp(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int Result
        {
            get { return result_; }
            set { result_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long SourceEntityID
        {
            get { return sourceEntityID_; }
            set { sourceEntityID_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long TargetEntityID
        {
            get { return targetEntityID_; }
            set { targetEntityID_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as EntityReliveInviteAcceptResp);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(EntityReliveInviteAcceptResp other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (Result != other.Result)
                return false;
            if (SourceEntityID != other.SourceEntityID)
                return false;
            if (TargetEntityID != other.TargetEntityID)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Result != 0)
                hash ^= Result.GetHashCode();
            if (SourceEntityID != 0L)
                hash ^= SourceEntityID.GetHashCode();
            if (TargetEntityID != 0L)
                hash ^= TargetEntityID.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (Result != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(Result);
            }
            if (SourceEntityID != 0L)
            {
                output.WriteRawTag(16);
                output.WriteInt64(SourceEntityID);
            }
            if (TargetEntityID != 0L)
            {
                output.WriteRawTag(24);
                output.WriteInt64(TargetEntityID);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Result != 0)
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
            if (SourceEntityID != 0L)
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(SourceEntityID);
            if (TargetEntityID != 0L)
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(TargetEntityID);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(EntityReliveInviteAcceptResp other)
        {
            if (other == null)
                return;
            if (other.Result != 0)
                Result = other.Result;
            if (other.SourceEntityID != 0L)
                SourceEntityID = other.SourceEntityID;
            if (other.TargetEntityID != 0L)
                TargetEntityID = other.TargetEntityID;
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                    return;
                switch (tag)
                {
                    case 8:
                        Result = input.ReadInt32();
                        break;
                    case 16:
                        SourceEntityID = input.ReadInt64();
                        break;
                    case 24:
                        TargetEntityID = input.ReadInt64();
                        break;
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class EntityReliveInviteInfoNotify : pb::IMessage<EntityReliveInviteInfoNotify>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<EntityReliveInviteInfoNotify> _parser =
            new pb::MessageParser<EntityReliveInviteInfoNotify>(() => new EntityReliveInviteInfoNotify());

        private pb::UnknownFieldSet _unknownFields;

        public const int SourceEntityIDFieldNumber = 1;
        private long sourceEntityID_;

        public const int TargetEntityIDFieldNumber = 2;
        private long targetEntityID_;

        public const int IsAcceptFieldNumber = 3;
        private bool isAccept_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<EntityReliveInviteInfoNotify> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor => MGEntityReflection.Descriptor.MessageTypes[33];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveInviteInfoNotify()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveInviteInfoNotify(EntityReliveInviteInfoNotify other) : this()
        {
            sourceEntityID_ = other.sourceEntityID_;
            targetEntityID_ = other.targetEntityID_;
            isAccept_ = other.isAccept_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveInviteInfoNotify Clone()
        {
            return new EntityReliveInviteInfoNotify(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long SourceEntityID
        {
            get { return sourceEntityID_; }
            set { sourceEntityID_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long TargetEntityID
        {
            get { return targetEntityID_; }
            set { targetEntityID_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool IsAccept
        {
            get { return isAccept_; }
            set { isAccept_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as EntityReliveInviteInfoNotify);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(EntityReliveInviteInfoNotify other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (SourceEntityID != other.SourceEntityID)
                return false;
            if (TargetEntityID != other.TargetEntityID)
                return false;
            if (IsAccept != other.IsAccept)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (SourceEntityID != 0L)
                hash ^= SourceEntityID.GetHashCode();
            if (TargetEntityID != 0L)
                hash ^= TargetEntityID.GetHashCode();
            if (IsAccept)
                hash ^= IsAccept.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (SourceEntityID != 0L)
            {
                output.WriteRawTag(8);
                output.WriteInt64(SourceEntityID);
            }
            if (TargetEntityID != 0L)
            {
                output.WriteRawTag(16);
                output.WriteInt64(TargetEntityID);
            }
            if (IsAccept)
            {
                output.WriteRawTag(24);
                output.WriteBool(IsAccept);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (SourceEntityID != 0L)
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(SourceEntityID);
            if (TargetEntityID != 0L)
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(TargetEntityID);
            if (IsAccept)
                size += 1 + 1;
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(EntityReliveInviteInfoNotify other)
        {
            if (other == null)
                return;
            if (other.SourceEntityID != 0L)
                SourceEntityID = other.SourceEntityID;
            if (other.TargetEntityID != 0L)
                TargetEntityID = other.TargetEntityID;
            if (other.IsAccept)
                IsAccept = other.IsAccept;
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                    return;
                switch (tag)
                {
                    case 8:
                        SourceEntityID = input.ReadInt64();
                        break;
                    case 16:
                        TargetEntityID = input.ReadInt64();
                        break;
                    case 24:
                        IsAccept = input.ReadBool();
                        break;
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class EntityReliveHelpReq : pb::IMessage<EntityReliveHelpReq>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<EntityReliveHelpReq> _parser =
            new pb::MessageParser<EntityReliveHelpReq>(() => new EntityReliveHelpReq());

        private pb::UnknownFieldSet _unknownFields;

        public const int TargetEntityIDFieldNumber = 1;
        private long targetEntityID_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<EntityReliveHelpReq> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor => MGEntityReflection.Descriptor.MessageTypes[34];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveHelpReq()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveHelpReq(EntityReliveHelpReq other) : this()
        {
            targetEntityID_ = other.targetEntityID_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveHelpReq Clone()
        {
            return new EntityReliveHelpReq(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long TargetEntityID
        {
            get { return targetEntityID_; }
            set { targetEntityID_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as EntityReliveHelpReq);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(EntityReliveHelpReq other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (TargetEntityID != other.TargetEntityID)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (TargetEntityID != 0L)
                hash ^= TargetEntityID.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (TargetEntityID != 0L)
            {
                output.WriteRawTag(8);
                output.WriteInt64(TargetEntityID);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (TargetEntityID != 0L)
                size += 1 + pb::CodedOutputStream.ComputeInt64Size(TargetEntityID);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(EntityReliveHelpReq other)
        {
            if (other == null)
                return;
            if (other.TargetEntityID != 0L)
                TargetEntityID = other.TargetEntityID;
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                    return;
                switch (tag)
                {
                    case 8:
                        TargetEntityID = input.ReadInt64();
                        break;
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class EntityReliveHelpResp : pb::IMessage<EntityReliveHelpResp>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<EntityReliveHelpResp> _parser =
            new pb::MessageParser<EntityReliveHelpResp>(() => new EntityReliveHelpResp());

        private pb::UnknownFieldSet _unknownFields;

        public const int ResultFieldNumber = 1;
        private int result_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<EntityReliveHelpResp> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor => MGEntityReflection.Descriptor.MessageTypes[35];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveHelpResp()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveHelpResp(EntityReliveHelpResp other) : this()
        {
            result_ = other.result_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EntityReliveHelpResp Clone()
        {
            return new EntityReliveHelpResp(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int Result
        {
            get { return result_; }
            set { result_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as EntityReliveHelpResp);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(EntityReliveHelpResp other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(other, this))
                return true;
            if (Result != other.Result)
                return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Result != 0)
                hash ^= Result.GetHashCode();
            if (_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (Result != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(Result);
            }
            if (_unknownFields != null)
                _unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Result != 0)
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(EntityReliveHelpResp other)
        {
            if (other == null)
                return;
            if (other.Result != 0)
                Result = other.Result;
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                    return;
                switch (tag)
                {
                    case 8:
                        Result = input.ReadInt32();
                        break;
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
