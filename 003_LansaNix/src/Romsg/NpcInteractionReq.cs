/*
 * Holds a request made of seven fields: four 64-bit integers, one 32-bit integer and two nested
 * Vec3 positions, with conversion to and from the protocol buffer binary form. A scalar at zero or
 * a null position counts as absent: it is skipped when writing, sizing, hashing and merging, so
 * zero cannot be told apart from unset. Writes go from WriteTo to InternalWriteTo, and parses go
 * from MergeFrom or Parser to InternalMergeFrom. CalculateSize must mirror InternalWriteTo field
 * for field. Unrecognized input fields are kept in _unknownFields and written back last.
 */
#pragma warning disable CS1591

namespace Romsg;

/// <summary>
/// Debugger windows show an instance through ToString, which gives its JSON diagnostic form.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class NpcInteractionReq : global::Google.Protobuf.IMessage<global::Romsg.NpcInteractionReq>, global::System.IEquatable<global::Romsg.NpcInteractionReq>, global::Google.Protobuf.IDeepCloneable<global::Romsg.NpcInteractionReq>, global::Google.Protobuf.IBufferMessage
{
    /// <summary>
    /// The factory gives each parse a fresh default instance for the bytes to be merged into.
    /// </summary>
    private static readonly global::Google.Protobuf.MessageParser<global::Romsg.NpcInteractionReq> _parser
        = new global::Google.Protobuf.MessageParser<global::Romsg.NpcInteractionReq>(() => new global::Romsg.NpcInteractionReq());

    /// <summary>
    /// This stays null until a copy, merge or parse brings in an unrecognized field.
    /// </summary>
    private global::Google.Protobuf.UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<global::Romsg.NpcInteractionReq> Parser => _parser;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor => global::Romsg.MGCommonReflection.Descriptor.MessageTypes[54];

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor => Descriptor;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NpcInteractionReq()
    {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public NpcInteractionReq(global::Romsg.NpcInteractionReq other) : this()
    {
        npcUid_ = other.npcUid_;
        interactionId_ = other.interactionId_;
        // Vec3.Clone is called instead of copying the reference, so the copy and the source do not
        // hold the same position object. A null position stays null.
        pos_ = other.pos_ != null ? other.pos_.Clone() : null;
        timestamp_ = other.timestamp_;
        sceneConfigId_ = other.sceneConfigId_;
        targetSceneEntry_ = other.targetSceneEntry_;
        // The target position is handled the same way as Pos: it is cloned when set and left null
        // otherwise.
        targetScenePos_ = other.targetScenePos_ != null ? other.targetScenePos_.Clone() : null;
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NpcInteractionReq Clone()
    {
        return new global::Romsg.NpcInteractionReq(this);
    }

    /// <summary>Field number for the "npc_uid" field.</summary>
    public const int NpcUidFieldNumber = 1;
    /// <summary>
    /// Zero means absent: a zero value is neither written nor copied over an existing value by
    /// MergeFrom.
    /// </summary>
    private long npcUid_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long NpcUid
    {
        get { return npcUid_; }
        set { npcUid_ = value; }
    }

    /// <summary>Field number for the "interaction_id" field.</summary>
    public const int InteractionIdFieldNumber = 2;
    private int interactionId_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int InteractionId
    {
        get { return interactionId_; }
        set { interactionId_ = value; }
    }

    /// <summary>Field number for the "pos" field.</summary>
    public const int PosFieldNumber = 3;
    /// <summary>
    /// Null means absent. The setter stores the given reference, so a Vec3 assigned here is the
    /// same instance that later merges and parses write into, and any other holder sees those
    /// changes.
    /// </summary>
    private global::Romsg.Vec3 pos_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.Vec3 Pos
    {
        get { return pos_; }
        set { pos_ = value; }
    }

    /// <summary>Field number for the "timestamp" field.</summary>
    public const int TimestampFieldNumber = 4;
    private long timestamp_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Timestamp
    {
        get { return timestamp_; }
        set { timestamp_ = value; }
    }

    /// <summary>Field number for the "scene_config_id" field.</summary>
    public const int SceneConfigIdFieldNumber = 5;
    private long sceneConfigId_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long SceneConfigId
    {
        get { return sceneConfigId_; }
        set { sceneConfigId_ = value; }
    }

    /// <summary>Field number for the "target_scene_entry" field.</summary>
    public const int TargetSceneEntryFieldNumber = 6;
    private long targetSceneEntry_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TargetSceneEntry
    {
        get { return targetSceneEntry_; }
        set { targetSceneEntry_ = value; }
    }

    /// <summary>Field number for the "target_scene_pos" field.</summary>
    public const int TargetScenePosFieldNumber = 7;
    /// <summary>
    /// Like Pos, a null value means absent, and the stored reference is reused by merges and parses
    /// instead of being replaced.
    /// </summary>
    private global::Romsg.Vec3 targetScenePos_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.Vec3 TargetScenePos
    {
        get { return targetScenePos_; }
        set { targetScenePos_ = value; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other)
    {
        return Equals(other as global::Romsg.NpcInteractionReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(global::Romsg.NpcInteractionReq other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (NpcUid != other.NpcUid) return false;
        if (InteractionId != other.InteractionId) return false;
        // object.Equals treats two null positions as equal and a null against a set position as
        // unequal. Otherwise, Vec3's own Equals decides.
        if (!Equals(Pos, other.Pos)) return false;
        if (Timestamp != other.Timestamp) return false;
        if (SceneConfigId != other.SceneConfigId) return false;
        if (TargetSceneEntry != other.TargetSceneEntry) return false;
        if (!Equals(TargetScenePos, other.TargetScenePos)) return false;
        return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode()
    {
        int hash = 1;
        // Zero and null fields are left out, so the hash follows the same notion of presence as
        // the wire form. Example: with only NpcUid = 5 set, the hash is 1 ^ 5L.GetHashCode() = 1 ^
        // 5 = 4.
        if (NpcUid != 0L) hash ^= NpcUid.GetHashCode();
        if (InteractionId != 0) hash ^= InteractionId.GetHashCode();
        if (pos_ != null) hash ^= Pos.GetHashCode();
        if (Timestamp != 0L) hash ^= Timestamp.GetHashCode();
        if (SceneConfigId != 0L) hash ^= SceneConfigId.GetHashCode();
        if (TargetSceneEntry != 0L) hash ^= TargetSceneEntry.GetHashCode();
        if (targetScenePos_ != null) hash ^= TargetScenePos.GetHashCode();
        if (_unknownFields != null)
        {
            hash ^= _unknownFields.GetHashCode();
        }
        return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString()
    {
        return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(global::Google.Protobuf.CodedOutputStream output)
    {
        output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output)
    {
        // Fields are written in ascending field-number order, each only when it is non-default,
        // followed by any unknown fields.
        if (NpcUid != 0L)
        {
            // Tag 8 is field 1 << 3 with wire type 0 (varint).
            output.WriteRawTag(8);
            output.WriteInt64(NpcUid);
        }
        if (InteractionId != 0)
        {
            output.WriteRawTag(16);
            output.WriteInt32(InteractionId);
        }
        if (pos_ != null)
        {
            // Tag 26 is (3 << 3) | 2, which is length-delimited. WriteMessage therefore puts the
            // Vec3's byte length before its bytes.
            output.WriteRawTag(26);
            output.WriteMessage(Pos);
        }
        if (Timestamp != 0L)
        {
            output.WriteRawTag(32);
            output.WriteInt64(Timestamp);
        }
        if (SceneConfigId != 0L)
        {
            output.WriteRawTag(40);
            output.WriteInt64(SceneConfigId);
        }
        if (TargetSceneEntry != 0L)
        {
            output.WriteRawTag(48);
            output.WriteInt64(TargetSceneEntry);
        }
        if (targetScenePos_ != null)
        {
            // Tag 58 is (7 << 3) | 2, the length-delimited form for the target position.
            output.WriteRawTag(58);
            output.WriteMessage(TargetScenePos);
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
        // Each present field costs one tag byte plus the size of its value; field numbers up to 15
        // fit in a single-byte tag.
        if (NpcUid != 0L)
        {
            // Example: NpcUid = 300 is a 2-byte varint, so this adds 1 + 2 = 3. Any negative value
            // takes 10 bytes.
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(NpcUid);
        }
        if (InteractionId != 0)
        {
            // ComputeInt32Size sign-extends negative values, so InteractionId = -1 costs 1 + 10 =
            // 11 bytes.
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt32Size(InteractionId);
        }
        if (pos_ != null)
        {
            // ComputeMessageSize counts the length prefix as well as the Vec3's own bytes.
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(Pos);
        }
        if (Timestamp != 0L)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(Timestamp);
        }
        if (SceneConfigId != 0L)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(SceneConfigId);
        }
        if (TargetSceneEntry != 0L)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(TargetSceneEntry);
        }
        if (targetScenePos_ != null)
        {
            size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeMessageSize(TargetScenePos);
        }
        if (_unknownFields != null)
        {
            size += _unknownFields.CalculateSize();
        }
        // The total must equal the number of bytes InternalWriteTo writes, because an enclosing
        // message uses it as this message's length prefix.
        return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Romsg.NpcInteractionReq other)
    {
        if (other == null)
        {
            return;
        }
        // A zero in the other message never overwrites a value here, so MergeFrom cannot reset a
        // field to zero; assign the property directly to do that.
        if (other.NpcUid != 0L)
        {
            NpcUid = other.NpcUid;
        }
        if (other.InteractionId != 0)
        {
            InteractionId = other.InteractionId;
        }
        if (other.pos_ != null)
        {
            // An empty Vec3 is created first so that the other position is merged into it, rather
            // than this message taking the other's reference.
            if (pos_ == null)
            {
                Pos = new global::Romsg.Vec3();
            }
            Pos.MergeFrom(other.Pos);
        }
        if (other.Timestamp != 0L)
        {
            Timestamp = other.Timestamp;
        }
        if (other.SceneConfigId != 0L)
        {
            SceneConfigId = other.SceneConfigId;
        }
        if (other.TargetSceneEntry != 0L)
        {
            TargetSceneEntry = other.TargetSceneEntry;
        }
        if (other.targetScenePos_ != null)
        {
            if (targetScenePos_ == null)
            {
                TargetScenePos = new global::Romsg.Vec3();
            }
            TargetScenePos.MergeFrom(other.TargetScenePos);
        }
        // Unknown fields from both messages are combined, not replaced.
        _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(global::Google.Protobuf.CodedInputStream input)
    {
        input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input)
    {
        uint tag;
        // ReadTag returns 0 at the end of the input, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
            // Wire type 4 marks the end of a group, so parsing stops and control returns to the
            // enclosing group's reader.
            if ((tag & 7) == 4)
            {
                return;
            }
            switch (tag)
            {
                default:
                    // The switch matches the full tag, so a known field arriving with the wrong
                    // wire type is kept as unknown. For example, field 3 sent as a varint has tag
                    // 24 and lands here.
                    _unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 8:
                {
                    // When a scalar tag appears more than once, each read overwrites the previous
                    // value, so the last one in the input wins.
                    NpcUid = input.ReadInt64();
                    break;
                }
                case 16:
                {
                    InteractionId = input.ReadInt32();
                    break;
                }
                case 26:
                {
                    // An existing Pos is reused, so a second tag-26 record merges into the first
                    // instead of replacing it.
                    if (pos_ == null)
                    {
                        Pos = new global::Romsg.Vec3();
                    }
                    input.ReadMessage(Pos);
                    break;
                }
                case 32:
                {
                    Timestamp = input.ReadInt64();
                    break;
                }
                case 40:
                {
                    SceneConfigId = input.ReadInt64();
                    break;
                }
                case 48:
                {
                    TargetSceneEntry = input.ReadInt64();
                    break;
                }
                case 58:
                {
                    // The target position follows the same rule: repeated tag-58 records merge
                    // into one Vec3.
                    if (targetScenePos_ == null)
                    {
                        TargetScenePos = new global::Romsg.Vec3();
                    }
                    input.ReadMessage(TargetScenePos);
                    break;
                }
            }
        }
    }
}
