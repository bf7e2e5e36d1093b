/*
 * Defines two protobuf message classes that carry unit IDs, nested Vec3 positions and, in the
 * larger message, several floats and a MoverBlock enum. Each class parses through its static
 * Parser or MergeFrom(CodedInputStream), which lead into InternalMergeFrom, and writes through
 * WriteTo, which leads into InternalWriteTo. CalculateSize has to return exactly the byte count
 * InternalWriteTo produces, because outer messages use it as a length prefix. Field values at
 * their defaults are never written, so the wire form cannot tell unset from zero. Unrecognized
 * fields are kept in _unknownFields and carried through cloning, merging, equality and writing.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Romsg
{
    /// <summary>
    /// Implements both IMessage and IBufferMessage, so the library's span-based reader and writer
    /// call the Internal* methods directly instead of using the stream API.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class MoverTargetStart : pb::IMessage<MoverTargetStart>, pb::IBufferMessage
    {
        /// <summary>
        /// The parser's factory makes an empty instance and then merges the input into it, so a
        /// parse always starts from all-default fields and a null StartPos.
        /// </summary>
        private static readonly pb::MessageParser<MoverTargetStart> _parser = new pb::MessageParser<MoverTargetStart>(() => new MoverTargetStart());
        /// <summary>
        /// Stays null until a field with an unrecognized tag is read. A null here adds nothing to
        /// the size, the hash or the output.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<MoverTargetStart> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 0 is this message's position in the file descriptor's message list. Reordering
            // or inserting messages ahead of it in the schema shifts the index, so it must change
            // with the schema.
            get { return global::Romsg.MGMoverReflection.Descriptor.MessageTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MoverTargetStart()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MoverTargetStart(MoverTargetStart other) : this()
        {
            // Scalars and the enum copy by value, but StartPos is deep-cloned so that editing the
            // copy's position never changes the original. A null StartPos stays null.
            uuid_ = other.uuid_;
            moverUnitID_ = other.moverUnitID_;
            startPos_ = other.startPos_ != null ? other.startPos_.Clone() : null;
            passed_ = other.passed_;
            targetUnitID_ = other.targetUnitID_;
            speed_ = other.speed_;
            distance_ = other.distance_;
            moverBlock_ = other.moverBlock_;
            accel_ = other.accel_;
            minSpeed_ = other.minSpeed_;
            maxSpeed_ = other.maxSpeed_;
            height_ = other.height_;
            // Unknown fields are cloned as well, so a copy writes back the same unrecognized data
            // as its source.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MoverTargetStart Clone()
        {
            return new MoverTargetStart(this);
        }

        /// <summary>
        /// Each field number combines with a wire type to form the tag read and written below, as
        /// (number &lt;&lt; 3) | wireType. Field 1 as a varint (wire type 0) gives tag 8.
        /// </summary>
        public const int UuidFieldNumber = 1;
        private ulong uuid_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong Uuid
        {
            get { return uuid_; }
            set { uuid_ = value; }
        }

        public const int MoverUnitIDFieldNumber = 2;
        private ulong moverUnitID_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong MoverUnitID
        {
            get { return moverUnitID_; }
            set { moverUnitID_ = value; }
        }

        public const int StartPosFieldNumber = 3;
        /// <summary>
        /// The only field with presence: null means absent. Scalars have no such flag, and zero
        /// counts as unset.
        /// </summary>
        private global::Romsg.Vec3 startPos_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.Vec3 StartPos
        {
            get { return startPos_; }
            set { startPos_ = value; }
        }

        public const int PassedFieldNumber = 4;
        private ulong passed_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong Passed
        {
            get { return passed_; }
            set { passed_ = value; }
        }

        public const int TargetUnitIDFieldNumber = 5;
        private ulong targetUnitID_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong TargetUnitID
        {
            get { return targetUnitID_; }
            set { targetUnitID_ = value; }
        }

        public const int SpeedFieldNumber = 6;
        private float speed_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public float Speed
        {
            get { return speed_; }
            set { speed_ = value; }
        }

        public const int DistanceFieldNumber = 7;
        private float distance_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public float Distance
        {
            get { return distance_; }
            set { distance_ = value; }
        }

        public const int MoverBlockFieldNumber = 8;
        /// <summary>
        /// The enum's default (numeric 0) is treated as unset, just as zero is for the numeric
        /// fields.
        /// </summary>
        private global::Romsg.MoverBlock moverBlock_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.MoverBlock MoverBlock
        {
            get { return moverBlock_; }
            set { moverBlock_ = value; }
        }

        /// <summary>
        /// Numbers above 15 need a two-byte varint tag. Field 101 as a float (wire type 5) gives
        /// 101*8+5 = 813, which encodes as bytes 173, 6, so each of these fields costs 2 tag bytes
        /// plus 4 value bytes.
        /// </summary>
        public const int AccelFieldNumber = 101;
        private float accel_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public float Accel
        {
            get { return accel_; }
            set { accel_ = value; }
        }

        public const int MinSpeedFieldNumber = 102;
        private float minSpeed_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public float MinSpeed
        {
            get { return minSpeed_; }
            set { minSpeed_ = value; }
        }

        public const int MaxSpeedFieldNumber = 103;
        private float maxSpeed_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public float MaxSpeed
        {
            get { return maxSpeed_; }
            set { maxSpeed_ = value; }
        }

        /// <summary>
        /// 201*8+5 = 1613, which encodes as the varint bytes 205, 12.
        /// </summary>
        public const int HeightFieldNumber = 201;
        private float height_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public float Height
        {
            get { return height_; }
            set { height_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as MoverTargetStart);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(MoverTargetStart other)
        {
            // A null argument, including one that came from a failed cast in Equals(object), is
            // never equal. The same reference short-circuits to true.
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Uuid != other.Uuid) return false;
            if (MoverUnitID != other.MoverUnitID) return false;
            // object.Equals treats two nulls as equal and null against a present Vec3 as unequal;
            // otherwise it defers to Vec3's own Equals.
            if (!object.Equals(StartPos, other.StartPos)) return false;
            if (Passed != other.Passed) return false;
            if (TargetUnitID != other.TargetUnitID) return false;
            // The bitwise comparer compares the raw float bits. A NaN therefore equals a NaN with
            // the same bits, which keeps Equals reflexive, while 0.0 and -0.0 count as different.
            if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Speed, other.Speed)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Distance, other.Distance)) return false;
            if (MoverBlock != other.MoverBlock) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Accel, other.Accel)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(MinSpeed, other.MinSpeed)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(MaxSpeed, other.MaxSpeed)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Height, other.Height)) return false;
            // Unknown fields take part in equality, so two messages with the same known values but
            // different unrecognized data are unequal.
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in each field that is not at its default. A zero field adds
            // nothing, so equal messages always give equal hashes. XOR also means two equal
            // non-zero values cancel each other's contribution.
            int hash = 1;
            if (Uuid != 0UL) hash ^= Uuid.GetHashCode();
            if (MoverUnitID != 0UL) hash ^= MoverUnitID.GetHashCode();
            if (startPos_ != null) hash ^= StartPos.GetHashCode();
            if (Passed != 0UL) hash ^= Passed.GetHashCode();
            if (TargetUnitID != 0UL) hash ^= TargetUnitID.GetHashCode();
            // Uses the bitwise hash so it agrees with the bitwise comparison in Equals.
            if (Speed != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Speed);
            if (Distance != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Distance);
            if (MoverBlock != default(global::Romsg.MoverBlock)) hash ^= MoverBlock.GetHashCode();
            if (Accel != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Accel);
            if (MinSpeed != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(MinSpeed);
            if (MaxSpeed != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(MaxSpeed);
            if (Height != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Height);
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Produces the library's diagnostic JSON text, which is also what the debugger display
            // shows for this class.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // Hands off to the IBufferMessage path, so all writing logic lives in InternalWriteTo.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Each field is written only when it differs from its default. A reader then sees it
            // as absent and keeps 0, so setting Uuid to 0 and never setting it produce identical
            // bytes.
            if (Uuid != 0UL)
            {
                // Tag 8 is field 1 with varint wire type 0. The value follows as a varint whose
                // length grows with its magnitude.
                output.WriteRawTag(8);
                output.WriteUInt64(Uuid);
            }
            if (MoverUnitID != 0UL)
            {
                output.WriteRawTag(16);
                output.WriteUInt64(MoverUnitID);
            }
            if (startPos_ != null)
            {
                // Tag 26 is field 3 with wire type 2 (length-delimited). WriteMessage writes the
                // Vec3's size first, then its body.
                output.WriteRawTag(26);
                output.WriteMessage(StartPos);
            }
            if (Passed != 0UL)
            {
                output.WriteRawTag(32);
                output.WriteUInt64(Passed);
            }
            if (TargetUnitID != 0UL)
            {
                output.WriteRawTag(40);
                output.WriteUInt64(TargetUnitID);
            }
            if (Speed != 0F)
            {
                // Tag 53 is 6*8+5, fixed32 wire type, so the float always takes exactly 4
                // little-endian bytes after the tag.
                output.WriteRawTag(53);
                output.WriteFloat(Speed);
            }
            if (Distance != 0F)
            {
                output.WriteRawTag(61);
                output.WriteFloat(Distance);
            }
            if (MoverBlock != default(global::Romsg.MoverBlock))
            {
                // Tag 64 is field 8 as a varint. The enum is written as its int value, even one
                // with no named member.
                output.WriteRawTag(64);
                output.WriteEnum((int)MoverBlock);
            }
            if (Accel != 0F)
            {
                // The two-byte tag for field 101, computed next to the field's declaration above.
                output.WriteRawTag(173, 6);
                output.WriteFloat(Accel);
            }
            if (MinSpeed != 0F)
            {
                output.WriteRawTag(181, 6);
                output.WriteFloat(MinSpeed);
            }
            if (MaxSpeed != 0F)
            {
                output.WriteRawTag(189, 6);
                output.WriteFloat(MaxSpeed);
            }
            if (Height != 0F)
            {
                // The two-byte tag for field 201.
                output.WriteRawTag(205, 12);
                output.WriteFloat(Height);
            }
            // Unrecognized fields go out last, after every known field, so data read from a newer
            // schema survives a read-then-write round trip.
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Must mirror InternalWriteTo exactly, field by field and with the same default
            // checks. A mismatch corrupts the length prefix written when this message is nested
            // inside another.
            int size = 0;
            // The leading 1 is the single tag byte for field numbers 1 to 15. For example, Uuid =
            // 300 needs a 2-byte varint, so it adds 3.
            if (Uuid != 0UL) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Uuid);
            if (MoverUnitID != 0UL) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MoverUnitID);
            if (startPos_ != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(StartPos);
            if (Passed != 0UL) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Passed);
            if (TargetUnitID != 0UL) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(TargetUnitID);
            // Floats are fixed-width, so the size is constant: 1 tag byte plus 4 value bytes.
            if (Speed != 0F) size += 1 + 4;
            if (Distance != 0F) size += 1 + 4;
            if (MoverBlock != default(global::Romsg.MoverBlock)) size += 1 + pb::CodedOutputStream.ComputeEnumSize((int)MoverBlock);
            // Field numbers 101 to 201 take 2 tag bytes, hence 2 + 4 = 6 bytes per set float.
            if (Accel != 0F) size += 2 + 4;
            if (MinSpeed != 0F) size += 2 + 4;
            if (MaxSpeed != 0F) size += 2 + 4;
            if (Height != 0F) size += 2 + 4;
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(MoverTargetStart other)
        {
            // Merging null is a no-op rather than an error.
            if (other == null) return;
            // Only non-default values overwrite. Merging can therefore never reset a field to
            // zero: if other.Speed is 0 and this.Speed is 5, the result keeps 5.
            if (other.Uuid != 0UL) Uuid = other.Uuid;
            if (other.MoverUnitID != 0UL) MoverUnitID = other.MoverUnitID;
            // The nested vector is merged into the existing one instead of replacing it. A fresh
            // Vec3 is allocated only when this message has none yet.
            if (other.startPos_ != null)
            {
                if (startPos_ == null)
                {
                    StartPos = new global::Romsg.Vec3();
                }
                StartPos.MergeFrom(other.StartPos);
            }
            if (other.Passed != 0UL) Passed = other.Passed;
            if (other.TargetUnitID != 0UL) TargetUnitID = other.TargetUnitID;
            if (other.Speed != 0F) Speed = other.Speed;
            if (other.Distance != 0F) Distance = other.Distance;
            if (other.MoverBlock != default(global::Romsg.MoverBlock)) MoverBlock = other.MoverBlock;
            if (other.Accel != 0F) Accel = other.Accel;
            if (other.MinSpeed != 0F) MinSpeed = other.MinSpeed;
            if (other.MaxSpeed != 0F) MaxSpeed = other.MaxSpeed;
            if (other.Height != 0F) Height = other.Height;
            // Other's unknown fields are combined with this message's own rather than replacing
            // them.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Hands off to the IBufferMessage path, so all parsing logic lives in
            // InternalMergeFrom.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, or at the end of the current
            // length-limited nested message, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group. Returning here stops this message at the
                // group boundary and leaves the surrounding reader to check the group's end.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // Any tag without a case lands here, including a known field number sent
                        // with another wire type. For example, field 1 as fixed64 has tag 9, not
                        // 8, and is kept as unknown instead of being read as Uuid.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        // If the same scalar field appears more than once, each read overwrites
                        // the previous value, so the last occurrence wins.
                        Uuid = input.ReadUInt64();
                        break;
                    case 16:
                        MoverUnitID = input.ReadUInt64();
                        break;
                    case 26:
                        // A second occurrence of field 3 merges into the vector already read
                        // instead of replacing it, which is how split nested messages combine.
                        if (startPos_ == null)
                        {
                            StartPos = new global::Romsg.Vec3();
                        }
                        input.ReadMessage(StartPos);
                        break;
                    case 32:
                        Passed = input.ReadUInt64();
                        break;
                    case 40:
                        TargetUnitID = input.ReadUInt64();
                        break;
                    case 53:
                        Speed = input.ReadFloat();
                        break;
                    case 61:
                        Distance = input.ReadFloat();
                        break;
                    case 64:
                        // The cast keeps any int read from the wire, even one with no named
                        // MoverBlock member, and InternalWriteTo writes that number back
                        // unchanged.
                        MoverBlock = (global::Romsg.MoverBlock)input.ReadEnum();
                        break;
                    // 813 is the decoded value of the two-byte tag 173, 6 (field 101, fixed32).
                    // ReadTag returns the combined number, not the raw bytes.
                    case 813:
                        Accel = input.ReadFloat();
                        break;
                    case 821:
                        MinSpeed = input.ReadFloat();
                        break;
                    case 829:
                        MaxSpeed = input.ReadFloat();
                        break;
                    // 1613 is field 201 with wire type 5, written as bytes 205, 12.
                    case 1613:
                        Height = input.ReadFloat();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as MoverTargetStart but has only two ulong IDs and one nested
    /// position, so every tag fits in one byte.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class MoverTargetPulse : pb::IMessage<MoverTargetPulse>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<MoverTargetPulse> _parser = new pb::MessageParser<MoverTargetPulse>(() => new MoverTargetPulse());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<MoverTargetPulse> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            // Index 1 is this message's position in the file descriptor's message list, directly
            // after MoverTargetStart.
            get { return global::Romsg.MGMoverReflection.Descriptor.MessageTypes[1]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MoverTargetPulse()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MoverTargetPulse(MoverTargetPulse other) : this()
        {
            uuid_ = other.uuid_;
            moverUnitID_ = other.moverUnitID_;
            // The target position is deep-cloned so the copy and the original never share a Vec3.
            targetPosition_ = other.targetPosition_ != null ? other.targetPosition_.Clone() : null;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MoverTargetPulse Clone()
        {
            return new MoverTargetPulse(this);
        }

        public const int UuidFieldNumber = 1;
        private ulong uuid_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong Uuid
        {
            get { return uuid_; }
            set { uuid_ = value; }
        }

        public const int MoverUnitIDFieldNumber = 2;
        private ulong moverUnitID_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong MoverUnitID
        {
            get { return moverUnitID_; }
            set { moverUnitID_ = value; }
        }

        public const int TargetPositionFieldNumber = 3;
        private global::Romsg.Vec3 targetPosition_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Romsg.Vec3 TargetPosition
        {
            get { return targetPosition_; }
            set { targetPosition_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as MoverTargetPulse);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(MoverTargetPulse other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Uuid != other.Uuid) return false;
            if (MoverUnitID != other.MoverUnitID) return false;
            // A null TargetPosition equals only another null, not an empty Vec3.
            if (!object.Equals(TargetPosition, other.TargetPosition)) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Seeded with 1 and XOR-combined, skipping defaults, just as in MoverTargetStart, so
            // the hash stays consistent with Equals.
            int hash = 1;
            if (Uuid != 0UL) hash ^= Uuid.GetHashCode();
            if (MoverUnitID != 0UL) hash ^= MoverUnitID.GetHashCode();
            if (targetPosition_ != null) hash ^= TargetPosition.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Zero IDs are skipped, so the reader gets 0 for them by default rather than an
            // explicit value.
            if (Uuid != 0UL)
            {
                output.WriteRawTag(8);
                output.WriteUInt64(Uuid);
            }
            if (MoverUnitID != 0UL)
            {
                output.WriteRawTag(16);
                output.WriteUInt64(MoverUnitID);
            }
            // Tag 26 is field 3, length-delimited. The nested vector's size goes out before its
            // bytes.
            if (targetPosition_ != null)
            {
                output.WriteRawTag(26);
                output.WriteMessage(TargetPosition);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Uuid != 0UL) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(Uuid);
            if (MoverUnitID != 0UL) size += 1 + pb::CodedOutputStream.ComputeUInt64Size(MoverUnitID);
            // The nested size from ComputeMessageSize includes the vector's own length prefix, so
            // only the 1 tag byte is added here.
            if (targetPosition_ != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(TargetPosition);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(MoverTargetPulse other)
        {
            if (other == null) return;
            if (other.Uuid != 0UL) Uuid = other.Uuid;
            // A zero ID in other never clears the ID held here.
            if (other.MoverUnitID != 0UL) MoverUnitID = other.MoverUnitID;
            // Merges into the existing vector and allocates one only when this message has none.
            if (other.targetPosition_ != null)
            {
                if (targetPosition_ == null)
                {
                    TargetPosition = new global::Romsg.Vec3();
                }
                TargetPosition.MergeFrom(other.TargetPosition);
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // Runs until the end of input, or of the enclosing length limit, makes ReadTag return
            // 0.
            while ((tag = input.ReadTag()) != 0)
            {
                // An end-group tag ends this message and leaves the group check to the caller.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // Tags other than 8, 16 and 26, including a known number with the wrong
                        // wire type, are kept as unknown fields so they are written back on
                        // output.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        Uuid = input.ReadUInt64();
                        break;
                    case 16:
                        MoverUnitID = input.ReadUInt64();
                        break;
                    case 26:
                        // A repeated field 3 merges into the position read earlier instead of
                        // replacing it.
                        if (targetPosition_ == null)
                        {
                            TargetPosition = new global::Romsg.Vec3();
                        }
                        input.ReadMessage(TargetPosition);
                        break;
                }
            }
        }
    }
}
