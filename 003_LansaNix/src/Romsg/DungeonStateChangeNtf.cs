using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Romsg
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DungeonStateChangeNtf : IMessage<DungeonStateChangeNtf>, IMessage, System.IEquatable<DungeonStateChangeNtf>, IDeepCloneable<DungeonStateChangeNtf>, IBufferMessage
    {
        private static readonly MessageParser<DungeonStateChangeNtf> _parser = new MessageParser<DungeonStateChangeNtf>(() => new DungeonStateChangeNtf());
        private UnknownFieldSet _unknownFields;

        public const int NStateDungeonFieldNumber = 1;
        private DUNGEON_STATE nStateDungeon_;

        public const int NTmActiveFieldNumber = 2;
        private long nTmActive_;

        public const int NTmStartFieldNumber = 3;
        private long nTmStart_;

        public const int NTmEndFieldNumber = 4;
        private long nTmEnd_;

        public const int NTmCurFieldNumber = 5;
        private long nTmCur_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<DungeonStateChangeNtf> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return MGSceneReflection.Descriptor.MessageTypes[73]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DungeonStateChangeNtf()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DungeonStateChangeNtf(DungeonStateChangeNtf other) : this()
        {
            nStateDungeon_ = other.nStateDungeon_;
            nTmActive_ = other.nTmActive_;
            nTmStart_ = other.nTmStart_;
            nTmEnd_ = other.nTmEnd_;
            nTmCur_ = other.nTmCur_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DungeonStateChangeNtf Clone()
        {
            return new DungeonStateChangeNtf(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public DUNGEON_STATE NStateDungeon
        {
            get { return nStateDungeon_; }
            set { nStateDungeon_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long NTmActive
        {
            get { return nTmActive_; }
            set { nTmActive_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long NTmStart
        {
            get { return nTmStart_; }
            set { nTmStart_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long NTmEnd
        {
            get { return nTmEnd_; }
            set { nTmEnd_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public long NTmCur
        {
            get { return nTmCur_; }
            set { nTmCur_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DungeonStateChangeNtf);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(DungeonStateChangeNtf other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (NStateDungeon != other.NStateDungeon) return false;
            if (NTmActive != other.NTmActive) return false;
            if (NTmStart != other.NTmStart) return false;
            if (NTmEnd != other.NTmEnd) return false;
            if (NTmCur != other.NTmCur) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (NStateDungeon != 0) hash ^= NStateDungeon.GetHashCode();
            if (NTmActive != 0L) hash ^= NTmActive.GetHashCode();
            if (NTmStart != 0L) hash ^= NTmStart.GetHashCode();
            if (NTmEnd != 0L) hash ^= NTmEnd.GetHashCode();
            if (NTmCur != 0L) hash ^= NTmCur.GetHashCode();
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
            if (NStateDungeon != 0)
            {
                output.WriteRawTag(8);
                output.WriteEnum((int)NStateDungeon);
            }
            if (NTmActive != 0L)
            {
                output.WriteRawTag(16);
                output.WriteInt64(NTmActive);
            }
            if (NTmStart != 0L)
            {
                output.WriteRawTag(24);
                output.WriteInt64(NTmStart);
            }
            if (NTmEnd != 0L)
            {
                output.WriteRawTag(32);
                output.WriteInt64(NTmEnd);
            }
            if (NTmCur != 0L)
            {
                output.WriteRawTag(40);
                output.WriteInt64(NTmCur);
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
            if (NStateDungeon != 0)
            {
                size += 1 + CodedOutputStream.ComputeEnumSize((int)NStateDungeon);
            }
            if (NTmActive != 0L)
            {
                size += 1 + CodedOutputStream.ComputeInt64Size(NTmActive);
            }
            if (NTmStart != 0L)
            {
                size += 1 + CodedOutputStream.ComputeInt64Size(NTmStart);
            }
            if (NTmEnd != 0L)
            {
                size += 1 + CodedOutputStream.ComputeInt64Size(NTmEnd);
            }
            if (NTmCur != 0L)
            {
                size += 1 + CodedOutputStream.ComputeInt64Size(NTmCur);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(DungeonStateChangeNtf other)
        {
            if (other == null)
            {
                return;
            }
            if (other.NStateDungeon != 0)
            {
                NStateDungeon = other.NStateDungeon;
            }
            if (other.NTmActive != 0L)
            {
                NTmActive = other.NTmActive;
            }
            if (other.NTmStart != 0L)
            {
                NTmStart = other.NTmStart;
            }
            if (other.NTmEnd != 0L)
            {
                NTmEnd = other.NTmEnd;
            }
            if (other.NTmCur != 0L)
            {
                NTmCur = other.NTmCur;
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
                        NStateDungeon = (DUNGEON_STATE)input.ReadEnum();
                        break;
                    }
                    case 16:
                    {
                        NTmActive = input.ReadInt64();
                        break;
                    }
                    case 24:
                    {
                        NTmStart = input.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        NTmEnd = input.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        NTmCur = input.ReadInt64();
                        break;
                    }
                }
            }
        }
    }
}
