using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;

namespace Romsg
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class GmtLeaderBoardBanInfo : IMessage<GmtLeaderBoardBanInfo>, IMessage, IEquatable<GmtLeaderBoardBanInfo>, IDeepCloneable<GmtLeaderBoardBanInfo>, IBufferMessage
    {
        private static readonly MessageParser<GmtLeaderBoardBanInfo> _parser = new MessageParser<GmtLeaderBoardBanInfo>(() => new GmtLeaderBoardBanInfo());

        private UnknownFieldSet _unknownFields;

        public const int BanTypeFieldNumber = 1;
        private long banType_;
        public const int TargetTypeFieldNumber = 2;
        private EGmtLeaderBoardBanType targetType_;
        public const int BanIdFieldNumber = 3;
        private long banId_;
        public const int LeaderBoardIdFieldNumber = 4;
        private long leaderBoardId_;
        public const int CreateTimeFieldNumber = 5;
        private long createTime_;
        public const int BanTimeFieldNumber = 6;
        private long banTime_;
        public const int BanGuildIdFieldNumber = 7;
        private long banGuildId_;
        public const int ReasonFieldNumber = 8;
        private string reason_ = "";

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<GmtLeaderBoardBanInfo> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => MGDBReflection.Descriptor.MessageTypes[15];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GmtLeaderBoardBanInfo()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GmtLeaderBoardBanInfo(GmtLeaderBoardBanInfo other) : this()
        {
            banType_ = other.banType_;
            targetType_ = other.targetType_;
            banId_ = other.banId_;
            leaderBoardId_ = other.leaderBoardId_;
            createTime_ = other.createTime_;
            banTime_ = other.banTime_;
            banGuildId_ = other.banGuildId_;
            reason_ = other.reason_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GmtLeaderBoardBanInfo Clone() => new GmtLeaderBoardBanInfo(this);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long BanType
        {
            get => banType_;
            set => banType_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public EGmtLeaderBoardBanType TargetType
        {
            get => targetType_;
            set => targetType_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long BanId
        {
            get => banId_;
            set => banId_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long LeaderBoardId
        {
            get => leaderBoardId_;
            set => leaderBoardId_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long CreateTime
        {
            get => createTime_;
            set => createTime_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long BanTime
        {
            get => banTime_;
            set => banTime_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long BanGuildId
        {
            get => banGuildId_;
            set => banGuildId_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Reason
        {
            get => reason_;
            set => reason_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) => Equals(other as GmtLeaderBoardBanInfo);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(GmtLeaderBoardBanInfo other)
        {
            if (other is null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (BanType != other.BanType) return false;
            if (TargetType != other.TargetType) return false;
            if (BanId != other.BanId) return false;
            if (LeaderBoardId != other.LeaderBoardId) return false;
            if (CreateTime != other.CreateTime) return false;
            if (BanTime != other.BanTime) return false;
            if (BanGuildId != other.BanGuildId) return false;
            if (Reason != other.Reason) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (BanType != 0L) hash ^= BanType.GetHashCode();
            if (TargetType != 0) hash ^= TargetType.GetHashCode();
            if (BanId != 0L) hash ^= BanId.GetHashCode();
            if (LeaderBoardId != 0L) hash ^= LeaderBoardId.GetHashCode();
            if (CreateTime != 0L) hash ^= CreateTime.GetHashCode();
            if (BanTime != 0L) hash ^= BanTime.GetHashCode();
            if (BanGuildId != 0L) hash ^= BanGuildId.GetHashCode();
            if (Reason.Length != 0) hash ^= Reason.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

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
            if (BanType != 0L)
            {
                output.WriteRawTag(8);
                output.WriteInt64(BanType);
            }
            if (TargetType != 0)
            {
                output.WriteRawTag(16);
                output.WriteEnum((int)TargetType);
            }
            if (BanId != 0L)
            {
                output.WriteRawTag(24);
                output.WriteInt64(BanId);
            }
            if (LeaderBoardId != 0L)
            {
                output.WriteRawTag(32);
                output.WriteInt64(LeaderBoardId);
            }
            if (CreateTime != 0L)
            {
                output.WriteRawTag(40);
                output.WriteInt64(CreateTime);
            }
            if (BanTime != 0L)
            {
                output.WriteRawTag(48);
                output.WriteInt64(BanTime);
            }
            if (BanGuildId != 0L)
            {
                output.WriteRawTag(56);
                output.WriteInt64(BanGuildId);
            }
            if (Reason.Length != 0)
            {
                output.WriteRawTag(66);
                output.WriteString(Reason);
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
            if (BanType != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(BanType);
            if (TargetType != 0) size += 1 + CodedOutputStream.ComputeEnumSize((int)TargetType);
            if (BanId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(BanId);
            if (LeaderBoardId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(LeaderBoardId);
            if (CreateTime != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(CreateTime);
            if (BanTime != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(BanTime);
            if (BanGuildId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(BanGuildId);
            if (Reason.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Reason);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(GmtLeaderBoardBanInfo other)
        {
            if (other is null) return;
            if (other.BanType != 0L) BanType = other.BanType;
            if (other.TargetType != 0) TargetType = other.TargetType;
            if (other.BanId != 0L) BanId = other.BanId;
            if (other.LeaderBoardId != 0L) LeaderBoardId = other.LeaderBoardId;
            if (other.CreateTime != 0L) CreateTime = other.CreateTime;
            if (other.BanTime != 0L) BanTime = other.BanTime;
            if (other.BanGuildId != 0L) BanGuildId = other.BanGuildId;
            if (other.Reason.Length != 0) Reason = other.Reason;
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
                if ((tag & 7) == 4) return;
                switch (tag)
                {
                    case 8:
                        BanType = input.ReadInt64();
                        break;
                    case 16:
                        TargetType = (EGmtLeaderBoardBanType)input.ReadEnum();
                        break;
                    case 24:
                        BanId = input.ReadInt64();
                        break;
                    case 32:
                        LeaderBoardId = input.ReadInt64();
                        break;
                    case 40:
                        CreateTime = input.ReadInt64();
                        break;
                    case 48:
                        BanTime = input.ReadInt64();
                        break;
                    case 56:
                        BanGuildId = input.ReadInt64();
                        break;
                    case 66:
                        Reason = input.ReadString();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DBRolePopupImageData : IMessage<DBRolePopupImageData>, IMessage, IEquatable<DBRolePopupImageData>, IDeepCloneable<DBRolePopupImageData>, IBufferMessage
    {
        private static readonly MessageParser<DBRolePopupImageData> _parser = new MessageParser<DBRolePopupImageData>(() => new DBRolePopupImageData());

        private static readonly MapField<long, long>.Codec _map_receivedPopupImages_codec =
            new MapField<long, long>.Codec(FieldCodec.ForInt64(8, 0L), FieldCodec.ForInt64(16, 0L), 10);

        private UnknownFieldSet _unknownFields;

        public const int ReceivedPopupImagesFieldNumber = 1;
        private readonly MapField<long, long> receivedPopupImages_ = new MapField<long, long>();

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<DBRolePopupImageData> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => MGDBReflection.Descriptor.MessageTypes[16];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DBRolePopupImageData()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DBRolePopupImageData(DBRolePopupImageData other) : this()
        {
            receivedPopupImages_ = other.receivedPopupImages_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DBRolePopupImageData Clone() => new DBRolePopupImageData(this);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public MapField<long, long> ReceivedPopupImages => receivedPopupImages_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) => Equals(other as DBRolePopupImageData);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(DBRolePopupImageData other)
        {
            if (other is null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (!ReceivedPopupImages.Equals(other.ReceivedPopupImages)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            hash ^= ReceivedPopupImages.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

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
            receivedPopupImages_.WriteTo(ref output, _map_receivedPopupImages_codec);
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
            size += receivedPopupImages_.CalculateSize(_map_receivedPopupImages_codec);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(DBRolePopupImageData other)
        {
            if (other is null) return;
            receivedPopupImages_.MergeFrom((IDictionary<long, long>)other.receivedPopupImages_);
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
                if ((tag & 7) == 4) return;
                if (tag == 10)
                {
                    receivedPopupImages_.AddEntriesFrom(ref input, _map_receivedPopupImages_codec);
                }
                else
                {
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                }
            }
        }
    }

    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DBRoleGmtData : IMessage<DBRoleGmtData>, IMessage, IEquatable<DBRoleGmtData>, IDeepCloneable<DBRoleGmtData>, IBufferMessage
    {
        private static readonly MessageParser<DBRoleGmtData> _parser = new MessageParser<DBRoleGmtData>(() => new DBRoleGmtData());

        private UnknownFieldSet _unknownFields;

        public const int PopupImageDataFieldNumber = 1;
        private DBRolePopupImageData popupImageData_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<DBRoleGmtData> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => MGDBReflection.Descriptor.MessageTypes[17];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DBRoleGmtData()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DBRoleGmtData(DBRoleGmtData other) : this()
        {
            popupImageData_ = other.popupImageData_?.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DBRoleGmtData Clone() => new DBRoleGmtData(this);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DBRolePopupImageData PopupImageData
        {
            get => popupImageData_;
            set => popupImageData_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) => Equals(other as DBRoleGmtData);

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(DBRoleGmtData other)
        {
            if (other is null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (!Equals(PopupImageData, other.PopupImageData)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (popupImageData_ != null) hash ^= PopupImageData.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString() => JsonFormatter.ToDiagnosticString(this);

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
            if (popupImageData_ != null)
            {
                output.WriteRawTag(10);
                output.WriteMessage(PopupImageData);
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
            if (popupImageData_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(PopupImageData);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(DBRoleGmtData other)
        {
            if (other is null) return;
            if (other.popupImageData_ != null)
            {
                if (popupImageData_ == null)
                {
                    PopupImageData = new DBRolePopupImageData();
                }
                PopupImageData.MergeFrom(other.PopupImageData);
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
                if ((tag & 7) == 4) return;
                if (tag == 10)
                {
                    if (popupImageData_ == null)
                    {
                        PopupImageData = new DBRolePopupImageData();
                    }
                    input.ReadMessage(PopupImageData);
                }
                else
                {
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                }
            }
        }
    }
}
