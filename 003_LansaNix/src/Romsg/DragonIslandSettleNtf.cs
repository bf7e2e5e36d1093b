/*
 * Holds one settlement notice as a flat set of int, long and bool values plus an optional nested
 * DungeonResultInfo snapshot, and converts it to and from the protobuf binary wire format. Values
 * live in private fields behind plain properties. The static parser builds an empty instance and
 * fills it through MergeFrom, while WriteTo and CalculateSize walk the same fields in field-number
 * order. Zero, false and a null snapshot count as absent, so they are skipped when writing,
 * sizing, hashing and merging. Tags the reader does not recognise are kept in an unknown-field set
 * and written back out, so a read-then-write round trip keeps them.
 */
using pb = global::Google.Protobuf;

namespace Romsg {
/// <summary>
/// The debugger shows the JSON text produced by ToString instead of the raw field list.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class DragonIslandSettleNtf : Google.Protobuf.IMessage<DragonIslandSettleNtf>, Google.Protobuf.IMessage, System.IEquatable<DragonIslandSettleNtf>, Google.Protobuf.IDeepCloneable<DragonIslandSettleNtf>, Google.Protobuf.IBufferMessage {
    /// <summary>
    /// The factory only creates an empty message. Parsing then fills it through MergeFrom, so any
    /// field missing from the input keeps its zero default.
    /// </summary>
    private static readonly pb::MessageParser<DragonIslandSettleNtf> _parser = new pb::MessageParser<DragonIslandSettleNtf>(() => new DragonIslandSettleNtf());
    /// <summary>
    /// Stays null until a tag with no matching case is read, or until a clone or merge brings in
    /// another message's set. Every user checks for null first.
    /// </summary>
    private Google.Protobuf.UnknownFieldSet _unknownFields;
    /// <summary>
    /// Each field number becomes part of a wire tag computed as number shifted left by three, OR'd
    /// with the wire type. Field 1 as a varint gives (1 &lt;&lt; 3) | 0 = 8, which is the tag used
    /// for ResultType further down.
    /// </summary>
    public const int ResultTypeFieldNumber = 1;
    private int resultType_;
    public const int BaseProtectFieldNumber = 2;
    private long baseProtect_;
    public const int BehaviorProtectFieldNumber = 3;
    private long behaviorProtect_;
    public const int ConsecutiveProtectFieldNumber = 4;
    private long consecutiveProtect_;
    public const int CalculatedProtectTotalFieldNumber = 5;
    private long calculatedProtectTotal_;
    public const int ActualProtectGrantFieldNumber = 6;
    private long actualProtectGrant_;
    public const int ProtectConsumedFieldNumber = 7;
    private long protectConsumed_;
    /// <summary>
    /// Declared between fields 7 and 8 but numbered 14. The writer follows field numbers, not
    /// declaration order, so this value is emitted after NewProtectScore (13).
    /// </summary>
    public const int ProtectCappedFieldNumber = 14;
    private bool protectCapped_;
    public const int NetScoreDeltaFieldNumber = 8;
    private long netScoreDelta_;
    public const int RankDroppedFieldNumber = 9;
    private bool rankDropped_;
    public const int OldRankIdFieldNumber = 10;
    private int oldRankId_;
    public const int NewRankIdFieldNumber = 11;
    private int newRankId_;
    public const int NewNetScoreFieldNumber = 12;
    private long newNetScore_;
    public const int NewProtectScoreFieldNumber = 13;
    private long newProtectScore_;
    public const int IsNegativePlayFieldNumber = 15;
    private bool isNegativePlay_;
    /// <summary>
    /// Field 16 is the first number above 15. From here on each tag needs two varint bytes instead
    /// of one.
    /// </summary>
    public const int SnapshotFieldNumber = 16;
    /// <summary>
    /// Null means the snapshot is absent. It is neither written nor hashed, and Equals treats two
    /// nulls as equal.
    /// </summary>
    private DungeonResultInfo snapshot_;
    public const int OldNetScoreFieldNumber = 17;
    private long oldNetScore_;
    public const int OldProtectScoreFieldNumber = 18;
    private long oldProtectScore_;
    public const int CurrencyEarnedFieldNumber = 19;
    private long currencyEarned_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.MessageParser<DragonIslandSettleNtf> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      // Index 0 is this message's position among the message types in the generated file
      // descriptor. Reordering messages in the schema file changes the index.
      get { return global::Romsg.MGDragonIslandReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DragonIslandSettleNtf() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DragonIslandSettleNtf(DragonIslandSettleNtf other) : this() {
      resultType_ = other.resultType_;
      baseProtect_ = other.baseProtect_;
      behaviorProtect_ = other.behaviorProtect_;
      consecutiveProtect_ = other.consecutiveProtect_;
      calculatedProtectTotal_ = other.calculatedProtectTotal_;
      actualProtectGrant_ = other.actualProtectGrant_;
      protectConsumed_ = other.protectConsumed_;
      protectCapped_ = other.protectCapped_;
      netScoreDelta_ = other.netScoreDelta_;
      rankDropped_ = other.rankDropped_;
      oldRankId_ = other.oldRankId_;
      newRankId_ = other.newRankId_;
      newNetScore_ = other.newNetScore_;
      newProtectScore_ = other.newProtectScore_;
      isNegativePlay_ = other.isNegativePlay_;
      // Cloning rather than copying the reference means edits to the copy's snapshot cannot reach
      // the original.
      snapshot_ = other.snapshot_ != null ? other.snapshot_.Clone() : null;
      oldNetScore_ = other.oldNetScore_;
      oldProtectScore_ = other.oldProtectScore_;
      currencyEarned_ = other.currencyEarned_;
      _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DragonIslandSettleNtf Clone() {
      // Returns an independent deep copy through the copy constructor above.
      return new DragonIslandSettleNtf(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ResultType {
      get { return resultType_; }
      // No range check. Any int is stored, and setting 0 makes the field disappear from the
      // encoded output.
      set {
        resultType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BaseProtect {
      get { return baseProtect_; }
      set {
        baseProtect_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BehaviorProtect {
      get { return behaviorProtect_; }
      set {
        behaviorProtect_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ConsecutiveProtect {
      get { return consecutiveProtect_; }
      set {
        consecutiveProtect_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CalculatedProtectTotal {
      get { return calculatedProtectTotal_; }
      set {
        calculatedProtectTotal_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ActualProtectGrant {
      get { return actualProtectGrant_; }
      set {
        actualProtectGrant_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ProtectConsumed {
      get { return protectConsumed_; }
      set {
        protectConsumed_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool ProtectCapped {
      get { return protectCapped_; }
      set {
        protectCapped_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long NetScoreDelta {
      get { return netScoreDelta_; }
      set {
        netScoreDelta_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool RankDropped {
      get { return rankDropped_; }
      set {
        rankDropped_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int OldRankId {
      get { return oldRankId_; }
      set {
        oldRankId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int NewRankId {
      get { return newRankId_; }
      set {
        newRankId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long NewNetScore {
      get { return newNetScore_; }
      set {
        newNetScore_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long NewProtectScore {
      get { return newProtectScore_; }
      set {
        newProtectScore_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsNegativePlay {
      get { return isNegativePlay_; }
      set {
        isNegativePlay_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DungeonResultInfo Snapshot {
      get { return snapshot_; }
      set {
        snapshot_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long OldNetScore {
      get { return oldNetScore_; }
      set {
        oldNetScore_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long OldProtectScore {
      get { return oldProtectScore_; }
      set {
        oldProtectScore_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CurrencyEarned {
      get { return currencyEarned_; }
      set {
        currencyEarned_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An object of any other type becomes null through the as cast and compares unequal.
      return Equals(other as DragonIslandSettleNtf);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DragonIslandSettleNtf other) {
      // Null never equals an instance. A same-reference check then short-circuits the
      // field-by-field comparison.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ResultType != other.ResultType) return false;
      if (BaseProtect != other.BaseProtect) return false;
      if (BehaviorProtect != other.BehaviorProtect) return false;
      if (ConsecutiveProtect != other.ConsecutiveProtect) return false;
      if (CalculatedProtectTotal != other.CalculatedProtectTotal) return false;
      if (ActualProtectGrant != other.ActualProtectGrant) return false;
      if (ProtectConsumed != other.ProtectConsumed) return false;
      if (ProtectCapped != other.ProtectCapped) return false;
      if (NetScoreDelta != other.NetScoreDelta) return false;
      if (RankDropped != other.RankDropped) return false;
      if (OldRankId != other.OldRankId) return false;
      if (NewRankId != other.NewRankId) return false;
      if (NewNetScore != other.NewNetScore) return false;
      if (NewProtectScore != other.NewProtectScore) return false;
      if (IsNegativePlay != other.IsNegativePlay) return false;
      // object.Equals handles a null on either side and otherwise defers to DungeonResultInfo's
      // own Equals.
      if (!object.Equals(Snapshot, other.Snapshot)) return false;
      if (OldNetScore != other.OldNetScore) return false;
      if (OldProtectScore != other.OldProtectScore) return false;
      if (CurrencyEarned != other.CurrencyEarned) return false;
      // Unknown fields count too. Two messages with identical known values but different
      // unrecognised tags are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default value. Default values are skipped,
      // matching how Equals sees an unset and a zero field as the same.
      int hash = 1;
      if (ResultType != 0) hash ^= ResultType.GetHashCode();
      if (BaseProtect != 0L) hash ^= BaseProtect.GetHashCode();
      if (BehaviorProtect != 0L) hash ^= BehaviorProtect.GetHashCode();
      if (ConsecutiveProtect != 0L) hash ^= ConsecutiveProtect.GetHashCode();
      if (CalculatedProtectTotal != 0L) hash ^= CalculatedProtectTotal.GetHashCode();
      if (ActualProtectGrant != 0L) hash ^= ActualProtectGrant.GetHashCode();
      if (ProtectConsumed != 0L) hash ^= ProtectConsumed.GetHashCode();
      if (ProtectCapped != false) hash ^= ProtectCapped.GetHashCode();
      if (NetScoreDelta != 0L) hash ^= NetScoreDelta.GetHashCode();
      if (RankDropped != false) hash ^= RankDropped.GetHashCode();
      if (OldRankId != 0) hash ^= OldRankId.GetHashCode();
      if (NewRankId != 0) hash ^= NewRankId.GetHashCode();
      if (NewNetScore != 0L) hash ^= NewNetScore.GetHashCode();
      if (NewProtectScore != 0L) hash ^= NewProtectScore.GetHashCode();
      if (IsNegativePlay != false) hash ^= IsNegativePlay.GetHashCode();
      // Tested on the backing field so a null snapshot contributes nothing rather than throwing.
      if (snapshot_ != null) hash ^= Snapshot.GetHashCode();
      if (OldNetScore != 0L) hash ^= OldNetScore.GetHashCode();
      if (OldProtectScore != 0L) hash ^= OldProtectScore.GetHashCode();
      if (CurrencyEarned != 0L) hash ^= CurrencyEarned.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for diagnostics. It is not the binary encoding that WriteTo produces.
      return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below, so all field-writing logic lives
      // there.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each field is written only when it differs from its default, in ascending field-number
      // order. Every write is a raw tag followed by the value.
      if (ResultType != 0) {
        // Tag 8 is field 1 with wire type 0 (varint). The other single-byte tags follow the same
        // rule, for example 16 = (2 << 3) | 0.
        output.WriteRawTag(8);
        output.WriteInt32(ResultType);
      }
      if (BaseProtect != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(BaseProtect);
      }
      if (BehaviorProtect != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(BehaviorProtect);
      }
      if (ConsecutiveProtect != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(ConsecutiveProtect);
      }
      if (CalculatedProtectTotal != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(CalculatedProtectTotal);
      }
      if (ActualProtectGrant != 0L) {
        output.WriteRawTag(48);
        output.WriteInt64(ActualProtectGrant);
      }
      if (ProtectConsumed != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(ProtectConsumed);
      }
      if (NetScoreDelta != 0L) {
        output.WriteRawTag(64);
        output.WriteInt64(NetScoreDelta);
      }
      if (RankDropped != false) {
        output.WriteRawTag(72);
        output.WriteBool(RankDropped);
      }
      if (OldRankId != 0) {
        output.WriteRawTag(80);
        output.WriteInt32(OldRankId);
      }
      if (NewRankId != 0) {
        output.WriteRawTag(88);
        output.WriteInt32(NewRankId);
      }
      if (NewNetScore != 0L) {
        output.WriteRawTag(96);
        output.WriteInt64(NewNetScore);
      }
      if (NewProtectScore != 0L) {
        output.WriteRawTag(104);
        output.WriteInt64(NewProtectScore);
      }
      // Field 14 gives tag (14 << 3) | 0 = 112. It sits here, after field 13, even though the
      // property is declared earlier.
      if (ProtectCapped != false) {
        output.WriteRawTag(112);
        output.WriteBool(ProtectCapped);
      }
      if (IsNegativePlay != false) {
        output.WriteRawTag(120);
        output.WriteBool(IsNegativePlay);
      }
      if (snapshot_ != null) {
        // Field 16 with wire type 2 (length-delimited) is (16 << 3) | 2 = 130, which needs two
        // varint bytes. 130 & 0x7F = 2 with the continuation bit set gives 130, and 130 >> 7 = 1
        // gives the second byte.
        output.WriteRawTag(130, 1);
        output.WriteMessage(Snapshot);
      }
      if (OldNetScore != 0L) {
        // (17 << 3) | 0 = 136, split into varint bytes 136 and 1 the same way. The next two tags
        // work likewise: 144 is field 18 and 152 is field 19.
        output.WriteRawTag(136, 1);
        output.WriteInt64(OldNetScore);
      }
      if (OldProtectScore != 0L) {
        output.WriteRawTag(144, 1);
        output.WriteInt64(OldProtectScore);
      }
      if (CurrencyEarned != 0L) {
        output.WriteRawTag(152, 1);
        output.WriteInt64(CurrencyEarned);
      }
      if (_unknownFields != null) {
        // Unrecognised fields from an earlier parse are appended after the known ones, so they
        // survive a round trip.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The total must match exactly what InternalWriteTo emits, including unknown fields, since
      // callers use it to size buffers and length prefixes.
      int size = 0;
      if (ResultType != 0) {
        // One byte for the tag plus the varint length of the value. A negative int32 is
        // sign-extended to ten bytes, so ResultType = -1 costs 1 + 10 = 11 bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ResultType);
      }
      if (BaseProtect != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BaseProtect);
      }
      if (BehaviorProtect != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BehaviorProtect);
      }
      if (ConsecutiveProtect != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ConsecutiveProtect);
      }
      if (CalculatedProtectTotal != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CalculatedProtectTotal);
      }
      if (ActualProtectGrant != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ActualProtectGrant);
      }
      if (ProtectConsumed != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProtectConsumed);
      }
      if (ProtectCapped != false) {
        // One tag byte plus one byte for true. False never reaches this branch.
        size += 1 + 1;
      }
      if (NetScoreDelta != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NetScoreDelta);
      }
      if (RankDropped != false) {
        size += 1 + 1;
      }
      if (OldRankId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OldRankId);
      }
      if (NewRankId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NewRankId);
      }
      if (NewNetScore != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NewNetScore);
      }
      if (NewProtectScore != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NewProtectScore);
      }
      if (IsNegativePlay != false) {
        size += 1 + 1;
      }
      if (snapshot_ != null) {
        // Two tag bytes because field 16 exceeds 15. ComputeMessageSize covers the nested body
        // plus its length prefix.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Snapshot);
      }
      if (OldNetScore != 0L) {
        // Fields 17 to 19 also have two-byte tags, so OldNetScore = 5 costs 2 + 1 = 3 bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(OldNetScore);
      }
      if (OldProtectScore != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(OldProtectScore);
      }
      if (CurrencyEarned != 0L) {
        size += 2 + pb::CodedOutputStream.ComputeInt64Size(CurrencyEarned);
      }
      if (_unknownFields != null) {
        // Counts the unrecognised fields that InternalWriteTo appends at the end.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DragonIslandSettleNtf other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite. A zero or false in other can never reset a value
      // already set here.
      if (other.ResultType != 0) {
        ResultType = other.ResultType;
      }
      if (other.BaseProtect != 0L) {
        BaseProtect = other.BaseProtect;
      }
      if (other.BehaviorProtect != 0L) {
        BehaviorProtect = other.BehaviorProtect;
      }
      if (other.ConsecutiveProtect != 0L) {
        ConsecutiveProtect = other.ConsecutiveProtect;
      }
      if (other.CalculatedProtectTotal != 0L) {
        CalculatedProtectTotal = other.CalculatedProtectTotal;
      }
      if (other.ActualProtectGrant != 0L) {
        ActualProtectGrant = other.ActualProtectGrant;
      }
      if (other.ProtectConsumed != 0L) {
        ProtectConsumed = other.ProtectConsumed;
      }
      if (other.ProtectCapped != false) {
        ProtectCapped = other.ProtectCapped;
      }
      if (other.NetScoreDelta != 0L) {
        NetScoreDelta = other.NetScoreDelta;
      }
      if (other.RankDropped != false) {
        RankDropped = other.RankDropped;
      }
      if (other.OldRankId != 0) {
        OldRankId = other.OldRankId;
      }
      if (other.NewRankId != 0) {
        NewRankId = other.NewRankId;
      }
      if (other.NewNetScore != 0L) {
        NewNetScore = other.NewNetScore;
      }
      if (other.NewProtectScore != 0L) {
        NewProtectScore = other.NewProtectScore;
      }
      if (other.IsNegativePlay != false) {
        IsNegativePlay = other.IsNegativePlay;
      }
      // The snapshot is merged field by field into the existing one instead of being replaced. An
      // empty snapshot is created first when this side has none.
      if (other.snapshot_ != null) {
        if (snapshot_ == null) {
          Snapshot = new global::Romsg.DungeonResultInfo();
        }
        Snapshot.MergeFrom(other.Snapshot);
      }
      if (other.OldNetScore != 0L) {
        OldNetScore = other.OldNetScore;
      }
      if (other.OldProtectScore != 0L) {
        OldProtectScore = other.OldProtectScore;
      }
      if (other.CurrencyEarned != 0L) {
        CurrencyEarned = other.CurrencyEarned;
      }
      // Combines both unknown-field sets so neither message's unrecognised data is dropped.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom below. Fields already set are kept unless the
      // input supplies them again.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        // A low three bits of 4 mark an end-group tag. Returning here hands control back to the
        // reader handling the enclosing group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Covers both unknown field numbers and known numbers arriving with an unexpected wire
            // type. For example, field 1 sent length-delimited has tag 10, which has no case here
            // and is stored as an unknown field.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a scalar field appears more than once in the input, each read overwrites the
            // last, so the final occurrence wins.
            ResultType = input.ReadInt32();
            break;
          }
          case 16: {
            BaseProtect = input.ReadInt64();
            break;
          }
          case 24: {
            BehaviorProtect = input.ReadInt64();
            break;
          }
          case 32: {
            ConsecutiveProtect = input.ReadInt64();
            break;
          }
          case 40: {
            CalculatedProtectTotal = input.ReadInt64();
            break;
          }
          case 48: {
            ActualProtectGrant = input.ReadInt64();
            break;
          }
          case 56: {
            ProtectConsumed = input.ReadInt64();
            break;
          }
          case 64: {
            NetScoreDelta = input.ReadInt64();
            break;
          }
          case 72: {
            RankDropped = input.ReadBool();
            break;
          }
          case 80: {
            OldRankId = input.ReadInt32();
            break;
          }
          case 88: {
            NewRankId = input.ReadInt32();
            break;
          }
          case 96: {
            NewNetScore = input.ReadInt64();
            break;
          }
          case 104: {
            NewProtectScore = input.ReadInt64();
            break;
          }
          case 112: {
            ProtectCapped = input.ReadBool();
            break;
          }
          case 120: {
            IsNegativePlay = input.ReadBool();
            break;
          }
          // ReadTag has already decoded the two bytes 130 and 1 into the single value 130, so the
          // case matches field 16.
          case 130: {
            // A second occurrence of field 16 merges into the snapshot already read instead of
            // replacing it.
            if (snapshot_ == null) {
              Snapshot = new global::Romsg.DungeonResultInfo();
            }
            // ReadMessage reads the length prefix and limits the nested parse to that many bytes.
            input.ReadMessage(Snapshot);
            break;
          }
          case 136: {
            OldNetScore = input.ReadInt64();
            break;
          }
          case 144: {
            OldProtectScore = input.ReadInt64();
            break;
          }
          case 152: {
            // The last known field. Any higher field number falls through to the default branch.
            CurrencyEarned = input.ReadInt64();
            break;
          }
        }
      }
    }

  }
}
