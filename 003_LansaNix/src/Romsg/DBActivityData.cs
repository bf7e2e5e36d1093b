/*
 * Holds one activity's saved state as a protobuf message and converts it to and from the protobuf
 * wire format. Parsing goes through Parser or MergeFrom(CodedInputStream), which hand off to
 * InternalMergeFrom. Writing goes through WriteTo, which hands off to InternalWriteTo, and
 * CalculateSize must report exactly the byte count that InternalWriteTo produces. Scalars at their
 * default (0, empty string, false) and a null ActivityParam are left off the wire, and the write,
 * size, merge and hash methods all treat defaults the same way. Tags not recognised while parsing
 * are kept in _unknownFields and written back out after the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using System;
using System.Diagnostics;

namespace Romsg {
  #region Messages
  /// <summary>
  ///活动数据
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class DBActivityData : pb::IMessage<DBActivityData>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory gives each parse a fresh empty instance to merge the bytes into.
    /// </summary>
    private static readonly pb::MessageParser<DBActivityData> _parser = new pb::MessageParser<DBActivityData>(() => new DBActivityData());
    /// <summary>
    /// Holds wire data whose tags InternalMergeFrom does not recognise; it stays null until such a
    /// tag is read, which is why each use checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public static pb::MessageParser<DBActivityData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public static pbr::MessageDescriptor Descriptor {
      // Resolved by position in the MessageTypes list of MGActivityReflection's descriptor, so
      // this index has to follow the message's place in that list.
      get { return global::Romsg.MGActivityReflection.Descriptor.MessageTypes[16]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member so code holding only an IMessage reaches the same static
      // descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public DBActivityData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public DBActivityData(DBActivityData other) : this() {
      // Strings and value types can be shared because they are immutable, while ActivityParam, the
      // map and the list are cloned so later edits to the copy do not reach the source.
      ro3DefineSaveVersion_ = other.ro3DefineSaveVersion_;
      ro3DefineDbTerm_ = other.ro3DefineDbTerm_;
      // A null ActivityParam stays null rather than becoming an empty message, so the copy still
      // omits field 1 when written and hashed.
      activityParam_ = other.activityParam_ != null ? other.activityParam_.Clone() : null;
      activityKey_ = other.activityKey_;
      activityInstance_ = other.activityInstance_;
      businessState_ = other.businessState_;
      isOldRound_ = other.isOldRound_;
      isEnterComplete_ = other.isEnterComplete_;
      isExitComplete_ = other.isExitComplete_;
      stateTimeStamps_ = other.stateTimeStamps_.Clone();
      stateInstance_ = other.stateInstance_;
      isShielded_ = other.isShielded_;
      stateTimeStampList_ = other.stateTimeStampList_.Clone();
      curStartTime_ = other.curStartTime_;
      curEndTime_ = other.curEndTime_;
      cycleStartTime_ = other.cycleStartTime_;
      cycleEndTime_ = other.cycleEndTime_;
      // Unknown fields are copied too, so a clone writes the same extra bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public DBActivityData Clone() {
      // Same as the copy constructor; Equals between the result and this is true straight
      // afterwards.
      return new DBActivityData(this);
    }

    /// <summary>Field number for the "ro3_define_save_version" field.</summary>
    public const int Ro3DefineSaveVersionFieldNumber = 9999;
    /// <summary>
    /// Field 9999 sits far above fields 1 to 15; its tag value 79992 is 9999 times 8 plus varint
    /// wire type 0, and that needs three varint bytes on the wire.
    /// </summary>
    private long ro3DefineSaveVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public long Ro3DefineSaveVersion {
      get { return ro3DefineSaveVersion_; }
      set {
        ro3DefineSaveVersion_ = value;
      }
    }

    /// <summary>Field number for the "ro3_define_db_term" field.</summary>
    public const int Ro3DefineDbTermFieldNumber = 10000;
    /// <summary>
    /// Field 10000 likewise has tag value 80000, which is 10000 times 8 with wire type 0, and it
    /// also takes three tag bytes.
    /// </summary>
    private long ro3DefineDbTerm_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public long Ro3DefineDbTerm {
      get { return ro3DefineDbTerm_; }
      set {
        ro3DefineDbTerm_ = value;
      }
    }

    /// <summary>Field number for the "ActivityParam" field.</summary>
    public const int ActivityParamFieldNumber = 1;
    /// <summary>
    /// Null means absent: nothing is written for field 1, and merge and parse create an instance on
    /// demand.
    /// </summary>
    private global::Romsg.DBActivityParam activityParam_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public global::Romsg.DBActivityParam ActivityParam {
      get { return activityParam_; }
      set {
        activityParam_ = value;
      }
    }

    /// <summary>Field number for the "ActivityKey" field.</summary>
    public const int ActivityKeyFieldNumber = 2;
    /// <summary>
    /// Starts as empty and the setter rejects null with ArgumentNullException, so
    /// ActivityKey.Length can be read everywhere without a null check; an empty key counts as unset
    /// and is not written.
    /// </summary>
    private string activityKey_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public string ActivityKey {
      get { return activityKey_; }
      set {
        activityKey_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ActivityInstance" field.</summary>
    public const int ActivityInstanceFieldNumber = 3;
    private long activityInstance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public long ActivityInstance {
      get { return activityInstance_; }
      set {
        activityInstance_ = value;
      }
    }

    /// <summary>Field number for the "BusinessState" field.</summary>
    public const int BusinessStateFieldNumber = 4;
    /// <summary>
    /// Same non-null rule as ActivityKey, and an empty string is likewise not written.
    /// </summary>
    private string businessState_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public string BusinessState {
      get { return businessState_; }
      set {
        businessState_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "IsOldRound" field.</summary>
    public const int IsOldRoundFieldNumber = 5;
    /// <summary>
    /// False is the default and is never written; only true reaches the wire, as tag 40 plus one
    /// byte.
    /// </summary>
    private bool isOldRound_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public bool IsOldRound {
      get { return isOldRound_; }
      set {
        isOldRound_ = value;
      }
    }

    /// <summary>Field number for the "IsEnterComplete" field.</summary>
    public const int IsEnterCompleteFieldNumber = 6;
    private bool isEnterComplete_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public bool IsEnterComplete {
      get { return isEnterComplete_; }
      set {
        isEnterComplete_ = value;
      }
    }

    /// <summary>Field number for the "IsExitComplete" field.</summary>
    public const int IsExitCompleteFieldNumber = 7;
    private bool isExitComplete_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public bool IsExitComplete {
      get { return isExitComplete_; }
      set {
        isExitComplete_ = value;
      }
    }

    /// <summary>Field number for the "StateTimeStamps" field.</summary>
    public const int StateTimeStampsFieldNumber = 8;
    /// <summary>
    /// Each map entry is written as a length-delimited record under tag 66 (field 8 times 8 plus
    /// wire type 2); inside the entry the key uses tag 10 (entry field 1, string) and the value tag
    /// 16 (entry field 2, int64).
    /// </summary>
    private static readonly pbc::MapField<string, long>.Codec _map_stateTimeStamps_codec
        = new pbc::MapField<string, long>.Codec(pb::FieldCodec.ForString(10), pb::FieldCodec.ForInt64(16), 66);
    /// <summary>
    /// Readonly and exposed without a setter, so callers edit the map in place; it is never null
    /// and an empty map writes nothing.
    /// </summary>
    private readonly pbc::MapField<string, long> stateTimeStamps_ = new pbc::MapField<string, long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public pbc::MapField<string, long> StateTimeStamps {
      get { return stateTimeStamps_; }
    }

    /// <summary>Field number for the "StateInstance" field.</summary>
    public const int StateInstanceFieldNumber = 9;
    private long stateInstance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public long StateInstance {
      get { return stateInstance_; }
      set {
        stateInstance_ = value;
      }
    }

    /// <summary>Field number for the "IsShielded" field.</summary>
    public const int IsShieldedFieldNumber = 10;
    private bool isShielded_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public bool IsShielded {
      get { return isShielded_; }
      set {
        isShielded_ = value;
      }
    }

    /// <summary>Field number for the "StateTimeStampList" field.</summary>
    public const int StateTimeStampListFieldNumber = 11;
    /// <summary>
    /// Each TimeSegment is written as its own length-delimited record under tag 90 (field 11 times
    /// 8 plus 2) and read back with TimeSegment.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Romsg.TimeSegment> _repeated_stateTimeStampList_codec
        = pb::FieldCodec.ForMessage(90, global::Romsg.TimeSegment.Parser);
    /// <summary>
    /// Readonly like the map; elements keep their order through write and parse.
    /// </summary>
    private readonly pbc::RepeatedField<global::Romsg.TimeSegment> stateTimeStampList_ = new pbc::RepeatedField<global::Romsg.TimeSegment>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public pbc::RepeatedField<global::Romsg.TimeSegment> StateTimeStampList {
      get { return stateTimeStampList_; }
    }

    /// <summary>Field number for the "CurStartTime" field.</summary>
    public const int CurStartTimeFieldNumber = 12;
    /// <summary>
    /// This and the next three times are plain int64 values where 0 counts as unset, so a time of
    /// exactly 0 is not written and reads back as 0.
    /// </summary>
    private long curStartTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public long CurStartTime {
      get { return curStartTime_; }
      set {
        curStartTime_ = value;
      }
    }

    /// <summary>Field number for the "CurEndTime" field.</summary>
    public const int CurEndTimeFieldNumber = 13;
    private long curEndTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public long CurEndTime {
      get { return curEndTime_; }
      set {
        curEndTime_ = value;
      }
    }

    /// <summary>Field number for the "CycleStartTime" field.</summary>
    public const int CycleStartTimeFieldNumber = 14;
    private long cycleStartTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public long CycleStartTime {
      get { return cycleStartTime_; }
      set {
        cycleStartTime_ = value;
      }
    }

    /// <summary>Field number for the "CycleEndTime" field.</summary>
    public const int CycleEndTimeFieldNumber = 15;
    private long cycleEndTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public long CycleEndTime {
      get { return cycleEndTime_; }
      set {
        cycleEndTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public override bool Equals(object other) {
      // An argument of any other type becomes null through the as cast, which the typed overload
      // rejects.
      return Equals(other as DBActivityData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public bool Equals(DBActivityData other) {
      // Null is never equal, and the same instance is equal without comparing fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Ro3DefineSaveVersion != other.Ro3DefineSaveVersion) return false;
      if (Ro3DefineDbTerm != other.Ro3DefineDbTerm) return false;
      // object.Equals treats two null ActivityParam values as equal and null against non-null as
      // unequal, otherwise deferring to DBActivityParam.Equals.
      if (!object.Equals(ActivityParam, other.ActivityParam)) return false;
      if (ActivityKey != other.ActivityKey) return false;
      if (ActivityInstance != other.ActivityInstance) return false;
      if (BusinessState != other.BusinessState) return false;
      if (IsOldRound != other.IsOldRound) return false;
      if (IsEnterComplete != other.IsEnterComplete) return false;
      if (IsExitComplete != other.IsExitComplete) return false;
      // MapField and RepeatedField compare contents rather than references, so two separately
      // built messages with the same entries are equal; for the list, order matters.
      if (!StateTimeStamps.Equals(other.StateTimeStamps)) return false;
      if (StateInstance != other.StateInstance) return false;
      if (IsShielded != other.IsShielded) return false;
      if (!stateTimeStampList_.Equals(other.stateTimeStampList_)) return false;
      if (CurStartTime != other.CurStartTime) return false;
      if (CurEndTime != other.CurEndTime) return false;
      if (CycleStartTime != other.CycleStartTime) return false;
      if (CycleEndTime != other.CycleEndTime) return false;
      // Unknown fields take part in equality, so messages differing only in unrecognised wire data
      // are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public override int GetHashCode() {
      // XOR-combines the hash of each field that is not at its default, so adding a default-valued
      // field changes nothing and messages that Equals accepts hash alike.
      int hash = 1;
      if (Ro3DefineSaveVersion != 0L) hash ^= Ro3DefineSaveVersion.GetHashCode();
      if (Ro3DefineDbTerm != 0L) hash ^= Ro3DefineDbTerm.GetHashCode();
      if (activityParam_ != null) hash ^= ActivityParam.GetHashCode();
      if (ActivityKey.Length != 0) hash ^= ActivityKey.GetHashCode();
      if (ActivityInstance != 0L) hash ^= ActivityInstance.GetHashCode();
      if (BusinessState.Length != 0) hash ^= BusinessState.GetHashCode();
      if (IsOldRound != false) hash ^= IsOldRound.GetHashCode();
      if (IsEnterComplete != false) hash ^= IsEnterComplete.GetHashCode();
      if (IsExitComplete != false) hash ^= IsExitComplete.GetHashCode();
      hash ^= StateTimeStamps.GetHashCode();
      if (StateInstance != 0L) hash ^= StateInstance.GetHashCode();
      if (IsShielded != false) hash ^= IsShielded.GetHashCode();
      hash ^= stateTimeStampList_.GetHashCode();
      if (CurStartTime != 0L) hash ^= CurStartTime.GetHashCode();
      if (CurEndTime != 0L) hash ^= CurEndTime.GetHashCode();
      if (CycleStartTime != 0L) hash ^= CycleStartTime.GetHashCode();
      if (CycleEndTime != 0L) hash ^= CycleEndTime.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public override string ToString() {
      // Renders the message as diagnostic JSON; the DebuggerDisplay attribute on the class calls
      // ToString, so the debugger shows this same text.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to InternalWriteTo through the library's buffer-based write path.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Known fields are written in ascending field-number order, 1 to 15 then 9999 and 10000,
      // each behind its tag bytes: the tag is field number times 8 plus wire type, e.g. 10 for
      // field 1 as a length-delimited message and 24 for field 3 as a varint.
      if (activityParam_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(ActivityParam);
      }
      if (ActivityKey.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ActivityKey);
      }
      if (ActivityInstance != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(ActivityInstance);
      }
      if (BusinessState.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(BusinessState);
      }
      if (IsOldRound != false) {
        output.WriteRawTag(40);
        output.WriteBool(IsOldRound);
      }
      if (IsEnterComplete != false) {
        output.WriteRawTag(48);
        output.WriteBool(IsEnterComplete);
      }
      if (IsExitComplete != false) {
        output.WriteRawTag(56);
        output.WriteBool(IsExitComplete);
      }
      // The map and the list write one record per entry and nothing when empty, so they need no
      // guard.
      stateTimeStamps_.WriteTo(ref output, _map_stateTimeStamps_codec);
      if (StateInstance != 0L) {
        output.WriteRawTag(72);
        output.WriteInt64(StateInstance);
      }
      if (IsShielded != false) {
        output.WriteRawTag(80);
        output.WriteBool(IsShielded);
      }
      stateTimeStampList_.WriteTo(ref output, _repeated_stateTimeStampList_codec);
      if (CurStartTime != 0L) {
        output.WriteRawTag(96);
        output.WriteInt64(CurStartTime);
      }
      if (CurEndTime != 0L) {
        output.WriteRawTag(104);
        output.WriteInt64(CurEndTime);
      }
      if (CycleStartTime != 0L) {
        output.WriteRawTag(112);
        output.WriteInt64(CycleStartTime);
      }
      if (CycleEndTime != 0L) {
        output.WriteRawTag(120);
        output.WriteInt64(CycleEndTime);
      }
      if (Ro3DefineSaveVersion != 0L) {
        // These three bytes are the varint form of 79992: the low seven bits of each give 120 +
        // 112×128 + 4×16384 = 79992, and 248 = 120 + 128 and 240 = 112 + 128 carry the
        // continuation bit.
        output.WriteRawTag(248, 240, 4);
        output.WriteInt64(Ro3DefineSaveVersion);
      }
      if (Ro3DefineDbTerm != 0L) {
        // Likewise 0 + 113×128 + 4×16384 = 80000, the tag of field 10000 with varint wire type.
        output.WriteRawTag(128, 241, 4);
        output.WriteInt64(Ro3DefineDbTerm);
      }
      if (_unknownFields != null) {
        // Unknown fields go last, so parsing and rewriting a message keeps tags this class does
        // not recognise, though not at their original position.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo, since the writer relies on it for length
      // prefixes; the order of the terms differs, but only their sum matters.
      int size = 0;
      if (Ro3DefineSaveVersion != 0L) {
        // The 3 is the tag length for fields 9999 and 10000; every other field's tag fits in one
        // byte, hence the 1 elsewhere.
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineSaveVersion);
      }
      if (Ro3DefineDbTerm != 0L) {
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineDbTerm);
      }
      if (activityParam_ != null) {
        // ComputeMessageSize counts the nested message's length prefix as well as its bytes.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ActivityParam);
      }
      if (ActivityKey.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ActivityKey);
      }
      if (ActivityInstance != 0L) {
        // An int64 varint takes 1 to 10 bytes and a negative value takes 10, e.g. ActivityInstance
        // = -1 costs 1 + 10 = 11 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ActivityInstance);
      }
      if (BusinessState.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(BusinessState);
      }
      if (IsOldRound != false) {
        // One tag byte plus one byte for the encoded true.
        size += 1 + 1;
      }
      if (IsEnterComplete != false) {
        size += 1 + 1;
      }
      if (IsExitComplete != false) {
        size += 1 + 1;
      }
      // Covers every entry's tag, length prefix, key and value; an empty map adds 0.
      size += stateTimeStamps_.CalculateSize(_map_stateTimeStamps_codec);
      if (StateInstance != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(StateInstance);
      }
      if (IsShielded != false) {
        size += 1 + 1;
      }
      size += stateTimeStampList_.CalculateSize(_repeated_stateTimeStampList_codec);
      if (CurStartTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CurStartTime);
      }
      if (CurEndTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CurEndTime);
      }
      if (CycleStartTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CycleStartTime);
      }
      if (CycleEndTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CycleEndTime);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public void MergeFrom(DBActivityData other) {
      // A null argument leaves this message untouched.
      if (other == null) {
        return;
      }
      // Scalars are copied only when the other side holds a non-default value, so merging cannot
      // reset a field: merging ActivityInstance 0 into a message holding 7 leaves 7.
      if (other.Ro3DefineSaveVersion != 0L) {
        Ro3DefineSaveVersion = other.Ro3DefineSaveVersion;
      }
      if (other.Ro3DefineDbTerm != 0L) {
        Ro3DefineDbTerm = other.Ro3DefineDbTerm;
      }
      if (other.activityParam_ != null) {
        // The nested message is merged field by field rather than replaced, with an empty one
        // created first when this side has none.
        if (activityParam_ == null) {
          ActivityParam = new global::Romsg.DBActivityParam();
        }
        ActivityParam.MergeFrom(other.ActivityParam);
      }
      if (other.ActivityKey.Length != 0) {
        ActivityKey = other.ActivityKey;
      }
      if (other.ActivityInstance != 0L) {
        ActivityInstance = other.ActivityInstance;
      }
      if (other.BusinessState.Length != 0) {
        BusinessState = other.BusinessState;
      }
      if (other.IsOldRound != false) {
        IsOldRound = other.IsOldRound;
      }
      if (other.IsEnterComplete != false) {
        IsEnterComplete = other.IsEnterComplete;
      }
      if (other.IsExitComplete != false) {
        IsExitComplete = other.IsExitComplete;
      }
      // Entries from the other map are added, and a key on both sides takes the other side's
      // value.
      stateTimeStamps_.MergeFrom(other.stateTimeStamps_);
      if (other.StateInstance != 0L) {
        StateInstance = other.StateInstance;
      }
      if (other.IsShielded != false) {
        IsShielded = other.IsShielded;
      }
      // List entries are appended after the existing ones without removing duplicates, e.g.
      // merging two messages holding 2 segments each leaves 4.
      stateTimeStampList_.Add(other.stateTimeStampList_);
      if (other.CurStartTime != 0L) {
        CurStartTime = other.CurStartTime;
      }
      if (other.CurEndTime != 0L) {
        CurEndTime = other.CurEndTime;
      }
      if (other.CycleStartTime != 0L) {
        CycleStartTime = other.CycleStartTime;
      }
      if (other.CycleEndTime != 0L) {
        CycleEndTime = other.CycleEndTime;
      }
      // Unknown fields from both sides are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    public void MergeFrom(pb::CodedInputStream input) {
      // Feeds the stream into InternalMergeFrom; since this merges, parsing into a non-empty
      // instance overwrites scalars found in the input, appends list items and keeps everything
      // else.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", "3.33.5")]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group, and returning here leaves the rest of the input to
        // whoever is reading the enclosing group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unrecognised tags, including a known field number arriving with a different wire
            // type, are kept in _unknownFields rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated occurrence of field 1 merges into the existing ActivityParam instead of
            // replacing it.
            if (activityParam_ == null) {
              ActivityParam = new global::Romsg.DBActivityParam();
            }
            input.ReadMessage(ActivityParam);
            break;
          }
          case 18: {
            // If a scalar tag occurs more than once, the last value read wins.
            ActivityKey = input.ReadString();
            break;
          }
          case 24: {
            ActivityInstance = input.ReadInt64();
            break;
          }
          case 34: {
            BusinessState = input.ReadString();
            break;
          }
          case 40: {
            IsOldRound = input.ReadBool();
            break;
          }
          case 48: {
            IsEnterComplete = input.ReadBool();
            break;
          }
          case 56: {
            IsExitComplete = input.ReadBool();
            break;
          }
          case 66: {
            // Each tag-66 record holds one map entry, and a key read again overwrites the earlier
            // value.
            stateTimeStamps_.AddEntriesFrom(ref input, _map_stateTimeStamps_codec);
            break;
          }
          case 72: {
            StateInstance = input.ReadInt64();
            break;
          }
          case 80: {
            IsShielded = input.ReadBool();
            break;
          }
          case 90: {
            // Each tag-90 record appends one TimeSegment in the order read.
            stateTimeStampList_.AddEntriesFrom(ref input, _repeated_stateTimeStampList_codec);
            break;
          }
          case 96: {
            CurStartTime = input.ReadInt64();
            break;
          }
          case 104: {
            CurEndTime = input.ReadInt64();
            break;
          }
          case 112: {
            CycleStartTime = input.ReadInt64();
            break;
          }
          case 120: {
            CycleEndTime = input.ReadInt64();
            break;
          }
          case 79992: {
            // 79992 and 80000 are the single-integer forms of the three-byte tags written in
            // InternalWriteTo.
            Ro3DefineSaveVersion = input.ReadInt64();
            break;
          }
          case 80000: {
            Ro3DefineDbTerm = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  #endregion
}
