/*
 * Defines three Protocol Buffers message classes on the Google.Protobuf IMessage/IBufferMessage
 * pattern. The first is a response holding a list of int32 point ids. The other two are scene
 * notifications that pair a scene id with maps from int32 keys to CommonPublicVar, plus either a
 * change type or a list of EventParams and a string. Each class writes through WriteTo, which goes
 * to WriteRawMessage and then InternalWriteTo, and it sizes with CalculateSize. It parses through
 * MergeFrom(CodedInputStream), which goes to InternalMergeFrom, and that method dispatches on raw
 * wire tags. Scalars left at zero or at an empty string are skipped when writing, hashing and
 * merging, so a default value looks the same as an absent one. Tags that no case handles are kept
 * in _unknownFields and written back after the known fields.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Romsg;
using System.Diagnostics;

namespace Romsg
{
    // --- QueryCurrentNpcResp ---
    // Field 1: repeated int32 point_IDs
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class QueryCurrentNpcResp : IMessage<QueryCurrentNpcResp>, IBufferMessage
    {

        /// <summary>
        /// The factory gives the parser an empty instance, which ParseFrom then fills through
        /// MergeFrom.
        /// </summary>
        private static readonly MessageParser<QueryCurrentNpcResp> _parser = new MessageParser<QueryCurrentNpcResp>(() => new QueryCurrentNpcResp());
        public static MessageParser<QueryCurrentNpcResp> Parser { get { return _parser; } }

        /// <summary>
        /// Index 82 must point at this message's entry in MGSceneReflection's descriptor list,
        /// because ToString formats through JsonFormatter, which walks this descriptor's fields.
        /// </summary>
        public static MessageDescriptor Descriptor { get { return MGSceneReflection.Descriptor.MessageTypes[82]; } }
        MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

        public const int PointIDsFieldNumber = 1;
        private readonly Google.Protobuf.Collections.RepeatedField<int> pointIDs_ = new Google.Protobuf.Collections.RepeatedField<int>();
        /// <summary>
        /// Tag 10 is (field 1 &lt;&lt; 3) | wire type 2, so the whole list is written packed: one
        /// tag, one length, then the varints back to back.
        /// </summary>
        private static readonly FieldCodec<int> _repeated_pointIDs_codec = FieldCodec.ForInt32(10);
        public Google.Protobuf.Collections.RepeatedField<int> PointIDs { get { return pointIDs_; } }

        private Google.Protobuf.UnknownFieldSet? _unknownFields;

        public QueryCurrentNpcResp() { }
        public QueryCurrentNpcResp(QueryCurrentNpcResp other) : this()
        {
            // This readonly field may be reassigned here because this is a constructor. Cloning
            // gives the copy its own list, so adding to one message never changes the other.
            pointIDs_ = other.pointIDs_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }
        public QueryCurrentNpcResp Clone() { return new QueryCurrentNpcResp(this); }
        public override string ToString() { return JsonFormatter.ToDiagnosticString(this); }
        public override bool Equals(object? other) { return Equals(other as QueryCurrentNpcResp); }
        public bool Equals(QueryCurrentNpcResp? other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            // RepeatedField equality compares the elements pairwise in order, so [1,2] and [2,1]
            // are not equal.
            if (!pointIDs_.Equals(other.pointIDs_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }
        public override int GetHashCode()
        {
            int hash = 1;
            // Field hashes are combined with XOR on a seed of 1; equal messages therefore always
            // hash equally, but different messages can collide.
            hash ^= pointIDs_.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        /// <summary>
        /// ToByteArray and similar callers allocate from CalculateSize before calling this, so
        /// CalculateSize must count exactly the bytes InternalWriteTo emits.
        /// </summary>
        public void WriteTo(CodedOutputStream output) { output.WriteRawMessage(this); }
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // An empty list writes nothing at all, not even the tag.
            pointIDs_.WriteTo(ref output, _repeated_pointIDs_codec);
            if (_unknownFields != null) _unknownFields.WriteTo(ref output);
        }

        public int CalculateSize()
        {
            int size = 0;
            // The packed size counts the tag, the length prefix and every element varint; for an
            // empty list it is 0.
            size += pointIDs_.CalculateSize(_repeated_pointIDs_codec);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        public void MergeFrom(QueryCurrentNpcResp? other)
        {
            if (other == null) return;
            // Merging appends rather than replaces: [1,2] merged with [3] gives [1,2,3].
            pointIDs_.Add(other.pointIDs_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) { input.ReadRawMessage(this); }
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                // Wire type 4 is end-group, so returning here lets an enclosing group parse resume
                // after this message.
                if ((tag & 7) == 4) return;
                switch (tag) {
                    // Tag 8 is field 1 as a single unpacked varint and tag 10 is the packed form,
                    // and a reader must accept both, so both cases share one branch.
                    case 8:
                    case 10: {
                        pointIDs_.AddEntriesFrom(ref input, _repeated_pointIDs_codec);
                        break;
                    }
                    default:
                        // Unrecognized fields are kept, so re-serializing a parsed message does
                        // not drop data sent by a newer schema.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }

    // --- SceneBaseInfoNotify ---
    // Field 1: int64 scene_id
    // Field 2: map<int32, CommonPublicVar> vars
    // Field 3: map<int32, CommonPublicVar> player_vars
    // Field 100: PublicVarChangeType change_type
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class SceneBaseInfoNotify : IMessage<SceneBaseInfoNotify>, IBufferMessage
    {

        /// <summary>
        /// The factory gives the parser an empty instance, which ParseFrom then fills through
        /// MergeFrom.
        /// </summary>
        private static readonly MessageParser<SceneBaseInfoNotify> _parser = new MessageParser<SceneBaseInfoNotify>(() => new SceneBaseInfoNotify());
        public static MessageParser<SceneBaseInfoNotify> Parser { get { return _parser; } }

        public static MessageDescriptor Descriptor { get { return MGSceneReflection.Descriptor.MessageTypes[83]; } }
        MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

        public const int SceneIdFieldNumber = 1;
        private long sceneId_;
        public long SceneId { get { return sceneId_; } set { sceneId_ = value; } }

        public const int VarsFieldNumber = 2;
        private readonly Google.Protobuf.Collections.MapField<int, CommonPublicVar> vars_ = new Google.Protobuf.Collections.MapField<int, CommonPublicVar>();
        /// <summary>
        /// Each map entry travels as a nested message, with the key at tag 8 (field 1, varint) and
        /// the value at tag 18 (field 2, length-delimited). The outer tag is 18 = (2 &lt;&lt; 3) |
        /// 2 for the vars field.
        /// </summary>
        private static readonly Google.Protobuf.Collections.MapField<int, CommonPublicVar>.Codec _map_vars_codec = new Google.Protobuf.Collections.MapField<int, CommonPublicVar>.Codec(FieldCodec.ForInt32(8), FieldCodec.ForMessage(18, CommonPublicVar.Parser), 18);
        public Google.Protobuf.Collections.MapField<int, CommonPublicVar> Vars { get { return vars_; } }

        public const int PlayerVarsFieldNumber = 3;
        private readonly Google.Protobuf.Collections.MapField<int, CommonPublicVar> playerVars_ = new Google.Protobuf.Collections.MapField<int, CommonPublicVar>();
        /// <summary>
        /// This uses the same entry layout as vars, but the outer tag is 26 = (3 &lt;&lt; 3) | 2
        /// for field 3.
        /// </summary>
        private static readonly Google.Protobuf.Collections.MapField<int, CommonPublicVar>.Codec _map_playerVars_codec = new Google.Protobuf.Collections.MapField<int, CommonPublicVar>.Codec(FieldCodec.ForInt32(8), FieldCodec.ForMessage(18, CommonPublicVar.Parser), 26);
        public Google.Protobuf.Collections.MapField<int, CommonPublicVar> PlayerVars { get { return playerVars_; } }

        public const int ChangeTypeFieldNumber = 100;
        /// <summary>
        /// Zero is the default enum value, and a zero change type is never put on the wire.
        /// </summary>
        private PublicVarChangeType changeType_ = (PublicVarChangeType)0;
        public PublicVarChangeType ChangeType { get { return changeType_; } set { changeType_ = value; } }

        private Google.Protobuf.UnknownFieldSet? _unknownFields;

        public SceneBaseInfoNotify() { }
        public SceneBaseInfoNotify(SceneBaseInfoNotify other) : this()
        {
            sceneId_ = other.sceneId_;
            vars_ = other.vars_.Clone();
            playerVars_ = other.playerVars_.Clone();
            changeType_ = other.changeType_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }
        public SceneBaseInfoNotify Clone() { return new SceneBaseInfoNotify(this); }
        public override string ToString() { return JsonFormatter.ToDiagnosticString(this); }
        public override bool Equals(object? other) { return Equals(other as SceneBaseInfoNotify); }
        public bool Equals(SceneBaseInfoNotify? other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (SceneId != other.SceneId) return false;
            if (!Vars.Equals(other.Vars)) return false;
            if (!PlayerVars.Equals(other.PlayerVars)) return false;
            if (ChangeType != other.ChangeType) return false;
            return Equals(_unknownFields, other._unknownFields);
        }
        public override int GetHashCode()
        {
            int hash = 1;
            // Zero scene ids and zero change types are left out of the hash, which keeps it in
            // step with serialization, where those values are also absent.
            if (SceneId != 0L) hash ^= SceneId.GetHashCode();
            hash ^= Vars.GetHashCode();
            hash ^= PlayerVars.GetHashCode();
            // The enum is compared against its zero value, not against a named member, so unnamed
            // numeric values still count as set.
            if (ChangeType != (PublicVarChangeType)0) hash ^= ChangeType.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public void WriteTo(CodedOutputStream output) { output.WriteRawMessage(this); }
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Tag 8 is field 1 as a varint; a zero scene id is not written, so readers see it as
            // the default.
            if (SceneId != 0L) { output.WriteRawTag(8); output.WriteInt64(SceneId); }
            // Each map entry is written with its own outer tag, and an empty map writes nothing.
            vars_.WriteTo(ref output, _map_vars_codec);
            playerVars_.WriteTo(ref output, _map_playerVars_codec);
            // Field 100 with varint wire type gives tag 800, which encodes as two varint bytes:
            // 800 & 127 = 32 with the continuation bit gives 160, then 800 >> 7 = 6.
            if (ChangeType != (PublicVarChangeType)0) { output.WriteRawTag(160, 6); output.WriteEnum((int)ChangeType); }
            if (_unknownFields != null) _unknownFields.WriteTo(ref output);
        }

        public int CalculateSize()
        {
            int size = 0;
            // One tag byte plus the varint length of the value; a negative int64 takes the full 10
            // bytes.
            if (SceneId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(SceneId);
            size += vars_.CalculateSize(_map_vars_codec);
            size += playerVars_.CalculateSize(_map_playerVars_codec);
            // The tag here costs 2 bytes, not 1, because 800 needs two varint bytes, as traced in
            // InternalWriteTo.
            if (ChangeType != (PublicVarChangeType)0) size += 2 + CodedOutputStream.ComputeEnumSize((int)ChangeType);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        public void MergeFrom(SceneBaseInfoNotify? other)
        {
            if (other == null) return;
            // A zero scene id in the other message never overwrites a value already set here.
            if (other.SceneId != 0L) SceneId = other.SceneId;
            // Entries from the other map overwrite any entries here that have the same key and add
            // the rest.
            vars_.MergeFrom(other.vars_);
            playerVars_.MergeFrom(other.playerVars_);
            if (other.ChangeType != (PublicVarChangeType)0) ChangeType = other.ChangeType;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) { input.ReadRawMessage(this); }
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) return;
                switch (tag) {
                    case 8: SceneId = input.ReadInt64(); break;
                    // Each tag 18 occurrence carries one map entry. If a key repeats on the wire,
                    // the later entry replaces the earlier one.
                    case 18: vars_.AddEntriesFrom(ref input, _map_vars_codec); break;
                    case 26: playerVars_.AddEntriesFrom(ref input, _map_playerVars_codec); break;
                    // Tag 800 is field 100 as a varint, and the value is read as an int and cast,
                    // so numbers outside the declared enum members are kept as they are.
                    case 800: ChangeType = (PublicVarChangeType)input.ReadEnum(); break;
                    default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
                }
            }
        }
    }

    // --- SceneEventNotify ---
    // Field 1: int64 scene_id
    // Field 2: repeated EventParams params
    // Field 3: map<int32, CommonPublicVar> vars
    // Field 4: string cli_funcname
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class SceneEventNotify : IMessage<SceneEventNotify>, IBufferMessage
    {

        /// <summary>
        /// The factory gives the parser an empty instance, which ParseFrom then fills through
        /// MergeFrom.
        /// </summary>
        private static readonly MessageParser<SceneEventNotify> _parser = new MessageParser<SceneEventNotify>(() => new SceneEventNotify());
        public static MessageParser<SceneEventNotify> Parser { get { return _parser; } }

        /// <summary>
        /// Index 84 must point at this message's entry in MGSceneReflection's descriptor list, for
        /// the same reason as in the other two classes.
        /// </summary>
        public static MessageDescriptor Descriptor { get { return MGSceneReflection.Descriptor.MessageTypes[84]; } }
        MessageDescriptor IMessage.Descriptor { get { return Descriptor; } }

        public const int SceneIdFieldNumber = 1;
        private long sceneId_;
        public long SceneId { get { return sceneId_; } set { sceneId_ = value; } }

        public const int ParamsFieldNumber = 2;
        private readonly Google.Protobuf.Collections.RepeatedField<EventParams> params_ = new Google.Protobuf.Collections.RepeatedField<EventParams>();
        /// <summary>
        /// Message elements are not packed: each EventParams is written under its own tag 18 with
        /// its own length prefix.
        /// </summary>
        private static readonly FieldCodec<EventParams> _repeated_params_codec = FieldCodec.ForMessage(18, EventParams.Parser);
        public Google.Protobuf.Collections.RepeatedField<EventParams> Params { get { return params_; } }

        public const int VarsFieldNumber = 3;
        private readonly Google.Protobuf.Collections.MapField<int, CommonPublicVar> vars_ = new Google.Protobuf.Collections.MapField<int, CommonPublicVar>();
        /// <summary>
        /// This has the same entry layout as the other maps; the outer tag 26 marks field 3 here.
        /// </summary>
        private static readonly Google.Protobuf.Collections.MapField<int, CommonPublicVar>.Codec _map_vars_codec = new Google.Protobuf.Collections.MapField<int, CommonPublicVar>.Codec(FieldCodec.ForInt32(8), FieldCodec.ForMessage(18, CommonPublicVar.Parser), 26);
        public Google.Protobuf.Collections.MapField<int, CommonPublicVar> Vars { get { return vars_; } }

        public const int CliFuncnameFieldNumber = 4;
        private string cliFuncname_ = "";
        /// <summary>
        /// CheckNotNull throws on null, and parsing and merging only assign non-null strings, so
        /// the Length checks elsewhere never meet null.
        /// </summary>
        public string CliFuncname { get { return cliFuncname_; } set { cliFuncname_ = ProtoPreconditions.CheckNotNull(value, "value"); } }

        private Google.Protobuf.UnknownFieldSet? _unknownFields;

        public SceneEventNotify() { }
        public SceneEventNotify(SceneEventNotify other) : this()
        {
            sceneId_ = other.sceneId_;
            params_ = other.params_.Clone();
            vars_ = other.vars_.Clone();
            // Strings are immutable, so sharing the reference gives the copy the same independence
            // as cloning the collections.
            cliFuncname_ = other.cliFuncname_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }
        public SceneEventNotify Clone() { return new SceneEventNotify(this); }
        public override string ToString() { return JsonFormatter.ToDiagnosticString(this); }
        public override bool Equals(object? other) { return Equals(other as SceneEventNotify); }
        public bool Equals(SceneEventNotify? other)
        {
            if (other == null) return false;
            if (ReferenceEquals(other, this)) return true;
            if (SceneId != other.SceneId) return false;
            // The params lists must match element by element in the same order.
            if (!params_.Equals(other.params_)) return false;
            if (!Vars.Equals(other.Vars)) return false;
            if (CliFuncname != other.CliFuncname) return false;
            return Equals(_unknownFields, other._unknownFields);
        }
        public override int GetHashCode()
        {
            int hash = 1;
            if (SceneId != 0L) hash ^= SceneId.GetHashCode();
            hash ^= params_.GetHashCode();
            hash ^= Vars.GetHashCode();
            // An empty function name adds nothing to the hash, just as it adds nothing to the
            // wire.
            if (CliFuncname.Length != 0) hash ^= CliFuncname.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        public void WriteTo(CodedOutputStream output) { output.WriteRawMessage(this); }
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (SceneId != 0L) { output.WriteRawTag(8); output.WriteInt64(SceneId); }
            params_.WriteTo(ref output, _repeated_params_codec);
            vars_.WriteTo(ref output, _map_vars_codec);
            // Tag 34 is (4 << 3) | 2: a length prefix followed by the UTF-8 bytes.
            if (CliFuncname.Length != 0) { output.WriteRawTag(34); output.WriteString(CliFuncname); }
            if (_unknownFields != null) _unknownFields.WriteTo(ref output);
        }

        public int CalculateSize()
        {
            int size = 0;
            if (SceneId != 0L) size += 1 + CodedOutputStream.ComputeInt64Size(SceneId);
            size += params_.CalculateSize(_repeated_params_codec);
            size += vars_.CalculateSize(_map_vars_codec);
            // ComputeStringSize already includes the length prefix, so only the 1-byte tag is
            // added on top.
            if (CliFuncname.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(CliFuncname);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        public void MergeFrom(SceneEventNotify? other)
        {
            if (other == null) return;
            if (other.SceneId != 0L) SceneId = other.SceneId;
            // Params are appended: a message with two params merged with one that has a single
            // param ends up with three.
            params_.Add(other.params_);
            vars_.MergeFrom(other.vars_);
            // An empty name in the other message leaves the current name unchanged.
            if (other.CliFuncname.Length != 0) CliFuncname = other.CliFuncname;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input) { input.ReadRawMessage(this); }
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
                if ((tag & 7) == 4) return;
                switch (tag) {
                    case 8: SceneId = input.ReadInt64(); break;
                    // Each tag 18 occurrence parses one EventParams and appends it, keeping the
                    // order in which they arrive.
                    case 18: params_.AddEntriesFrom(ref input, _repeated_params_codec); break;
                    case 26: vars_.AddEntriesFrom(ref input, _map_vars_codec); break;
                    case 34: CliFuncname = input.ReadString(); break;
                    default: _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input); break;
                }
            }
        }
    }
}
