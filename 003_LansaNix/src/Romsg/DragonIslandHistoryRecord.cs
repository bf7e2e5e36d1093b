/*
 * Holds one Dragon Island history record as a protobuf message with fourteen fields: integer and
 * long counters, two flags, a string id and a repeated integer list. Parsing enters through Parser
 * or MergeFrom(CodedInputStream), which hand off to InternalMergeFrom; it reads tags one by one
 * and routes each to a field setter or, if unrecognised, to _unknownFields. Writing enters through
 * WriteTo, which hands off to InternalWriteTo; it emits only non-default fields in field-number
 * order. CalculateSize follows the same rules as InternalWriteTo, so the two must change together.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

#region Messages
/// <summary>
/// 龙岛
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed partial class DragonIslandHistoryRecord : pb::IMessage<DragonIslandHistoryRecord>
    , pb::IBufferMessage
{
    /// <summary>
    /// One shared parser for the type; its factory makes an empty record, which parsing then fills
    /// through InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<DragonIslandHistoryRecord> _parser = new pb::MessageParser<DragonIslandHistoryRecord>(() => new DragonIslandHistoryRecord());
    /// <summary>
    /// Stays null until InternalMergeFrom meets a tag it does not recognise, which is why Equals,
    /// GetHashCode, InternalWriteTo and CalculateSize each handle the null case.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DragonIslandHistoryRecord> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the message shape up by position 20 in the MGDBReflection file descriptor's message
      // list.
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[20]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // The interface member returns the same static descriptor, so instance and type lookups
      // agree.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DragonIslandHistoryRecord() {
      // Runs the OnConstruction partial hook; if no other part of the class implements it, C#
      // drops the call entirely.
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copy constructor: value fields are copied, and the string is shared, which is harmless
    /// because strings are immutable; the list and unknown fields get their own copies.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DragonIslandHistoryRecord(DragonIslandHistoryRecord other) : this() {
      resultType_ = other.resultType_;
      rankId_ = other.rankId_;
      netScoreDelta_ = other.netScoreDelta_;
      protectScoreDelta_ = other.protectScoreDelta_;
      ranking_ = other.ranking_;
      killCount_ = other.killCount_;
      nearDeathCount_ = other.nearDeathCount_;
      assistCount_ = other.assistCount_;
      isMvp_ = other.isMvp_;
      // Cloning the list keeps the copy and the source from sharing one RepeatedField, so adding
      // titles to one leaves the other unchanged.
      titleList_ = other.titleList_.Clone();
      resultId_ = other.resultId_;
      newNetScore_ = other.newNetScore_;
      isNegativePlay_ = other.isNegativePlay_;
      protectConsumed_ = other.protectConsumed_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DragonIslandHistoryRecord Clone() {
      // Clone delegates to the copy constructor, so it yields a copy that is independent of this
      // record.
      return new DragonIslandHistoryRecord(this);
    }

    /// <summary>Field number for the "resultType" field.</summary>
    public const int ResultTypeFieldNumber = 1;
    /// <summary>
    /// Defaults to 0. Zero is never written to the wire, so after a round trip a record with
    /// ResultType 0 looks the same as one where it was never set; the same holds for every scalar
    /// field below.
    /// </summary>
    private int resultType_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int ResultType {
      get { return resultType_; }
      set {
        resultType_ = value;
      }
    }

    /// <summary>Field number for the "rankId" field.</summary>
    public const int RankIdFieldNumber = 2;
    private int rankId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int RankId {
      get { return rankId_; }
      set {
        rankId_ = value;
      }
    }

    /// <summary>Field number for the "netScoreDelta" field.</summary>
    public const int NetScoreDeltaFieldNumber = 3;
    private long netScoreDelta_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long NetScoreDelta {
      get { return netScoreDelta_; }
      set {
        netScoreDelta_ = value;
      }
    }

    /// <summary>Field number for the "protectScoreDelta" field.</summary>
    public const int ProtectScoreDeltaFieldNumber = 4;
    private long protectScoreDelta_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ProtectScoreDelta {
      get { return protectScoreDelta_; }
      set {
        protectScoreDelta_ = value;
      }
    }

    /// <summary>Field number for the "ranking" field.</summary>
    public const int RankingFieldNumber = 5;
    private int ranking_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Ranking {
      get { return ranking_; }
      set {
        ranking_ = value;
      }
    }

    /// <summary>Field number for the "killCount" field.</summary>
    public const int KillCountFieldNumber = 6;
    private int killCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int KillCount {
      get { return killCount_; }
      set {
        killCount_ = value;
      }
    }

    /// <summary>Field number for the "nearDeathCount" field.</summary>
    public const int NearDeathCountFieldNumber = 7;
    private int nearDeathCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int NearDeathCount {
      get { return nearDeathCount_; }
      set {
        nearDeathCount_ = value;
      }
    }

    /// <summary>Field number for the "assistCount" field.</summary>
    public const int AssistCountFieldNumber = 8;
    private int assistCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int AssistCount {
      get { return assistCount_; }
      set {
        assistCount_ = value;
      }
    }

    /// <summary>Field number for the "isMvp" field.</summary>
    public const int IsMvpFieldNumber = 9;
    private bool isMvp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsMvp {
      get { return isMvp_; }
      set {
        isMvp_ = value;
      }
    }

    /// <summary>Field number for the "titleList" field.</summary>
    public const int TitleListFieldNumber = 10;
    /// <summary>
    /// The codec's tag 82 is field 10 shifted left by three, plus wire type 2 (10*8+2), so the list
    /// is written in packed, length-delimited form.
    /// </summary>
    private static readonly pb::FieldCodec<int> _repeated_titleList_codec
        = pb::FieldCodec.ForInt32(82);
    /// <summary>
    /// Readonly and exposed without a setter: callers change the list's contents in place but can
    /// never replace or null it.
    /// </summary>
    private readonly pbc::RepeatedField<int> titleList_ = new pbc::RepeatedField<int>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<int> TitleList {
      get { return titleList_; }
    }

    /// <summary>Field number for the "resultId" field.</summary>
    public const int ResultIdFieldNumber = 11;
    /// <summary>
    /// Starts as an empty string rather than null, so ResultId.Length is safe to read in the size,
    /// write and hash code.
    /// </summary>
    private string resultId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ResultId {
      get { return resultId_; }
      set {
        // CheckNotNull throws on null, keeping the non-null rule that the Length checks elsewhere
        // rely on.
        resultId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "newNetScore" field.</summary>
    public const int NewNetScoreFieldNumber = 12;
    private long newNetScore_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long NewNetScore {
      get { return newNetScore_; }
      set {
        newNetScore_ = value;
      }
    }

    /// <summary>Field number for the "isNegativePlay" field.</summary>
    public const int IsNegativePlayFieldNumber = 13;
    private bool isNegativePlay_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IsNegativePlay {
      get { return isNegativePlay_; }
      set {
        isNegativePlay_ = value;
      }
    }

    /// <summary>Field number for the "protectConsumed" field.</summary>
    public const int ProtectConsumedFieldNumber = 14;
    private long protectConsumed_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ProtectConsumed {
      get { return protectConsumed_; }
      set {
        protectConsumed_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast turns any other type into null, which the typed overload reports as not equal.
      return Equals(other as DragonIslandHistoryRecord);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DragonIslandHistoryRecord other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same instance matches itself at once, without comparing fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ResultType != other.ResultType) return false;
      if (RankId != other.RankId) return false;
      if (NetScoreDelta != other.NetScoreDelta) return false;
      if (ProtectScoreDelta != other.ProtectScoreDelta) return false;
      if (Ranking != other.Ranking) return false;
      if (KillCount != other.KillCount) return false;
      if (NearDeathCount != other.NearDeathCount) return false;
      if (AssistCount != other.AssistCount) return false;
      if (IsMvp != other.IsMvp) return false;
      // RepeatedField equality compares the elements in order, so [1,2] and [2,1] count as
      // different records.
      if(!titleList_.Equals(other.titleList_)) return false;
      if (ResultId != other.ResultId) return false;
      if (NewNetScore != other.NewNetScore) return false;
      if (IsNegativePlay != other.IsNegativePlay) return false;
      if (ProtectConsumed != other.ProtectConsumed) return false;
      // The static object.Equals treats two null unknown-field sets as equal, which covers the
      // common case where neither record held unrecognised data.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each field whose value is not the default, so
      // default-valued fields add nothing; equal records therefore hash alike, as Equals requires.
      int hash = 1;
      if (ResultType != 0) hash ^= ResultType.GetHashCode();
      if (RankId != 0) hash ^= RankId.GetHashCode();
      if (NetScoreDelta != 0L) hash ^= NetScoreDelta.GetHashCode();
      if (ProtectScoreDelta != 0L) hash ^= ProtectScoreDelta.GetHashCode();
      if (Ranking != 0) hash ^= Ranking.GetHashCode();
      if (KillCount != 0) hash ^= KillCount.GetHashCode();
      if (NearDeathCount != 0) hash ^= NearDeathCount.GetHashCode();
      if (AssistCount != 0) hash ^= AssistCount.GetHashCode();
      if (IsMvp != false) hash ^= IsMvp.GetHashCode();
      // The list's hash is mixed in even when it is empty, unlike the scalar fields.
      hash ^= titleList_.GetHashCode();
      if (ResultId.Length != 0) hash ^= ResultId.GetHashCode();
      if (NewNetScore != 0L) hash ^= NewNetScore.GetHashCode();
      if (IsNegativePlay != false) hash ^= IsNegativePlay.GetHashCode();
      if (ProtectConsumed != 0L) hash ^= ProtectConsumed.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the record as diagnostic JSON for logs and the debugger display.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through IBufferMessage.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each scalar is written only when it differs from its default, as a one-byte tag (field
      // number times 8 plus wire type) followed by its value. For example, tag 8 is field 1 with
      // varint type 0, and tag 112 is field 14 (14*8+0).
      if (ResultType != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(ResultType);
      }
      if (RankId != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(RankId);
      }
      if (NetScoreDelta != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(NetScoreDelta);
      }
      if (ProtectScoreDelta != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(ProtectScoreDelta);
      }
      if (Ranking != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(Ranking);
      }
      if (KillCount != 0) {
        output.WriteRawTag(48);
        output.WriteInt32(KillCount);
      }
      if (NearDeathCount != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(NearDeathCount);
      }
      if (AssistCount != 0) {
        output.WriteRawTag(64);
        output.WriteInt32(AssistCount);
      }
      if (IsMvp != false) {
        output.WriteRawTag(72);
        output.WriteBool(IsMvp);
      }
      // The list writes its own packed tag and length through the codec; an empty list writes
      // nothing.
      titleList_.WriteTo(ref output, _repeated_titleList_codec);
      if (ResultId.Length != 0) {
        // Tag 90 is field 11 with wire type 2 (11*8+2): a length prefix followed by the string's
        // UTF-8 bytes.
        output.WriteRawTag(90);
        output.WriteString(ResultId);
      }
      if (NewNetScore != 0L) {
        output.WriteRawTag(96);
        output.WriteInt64(NewNetScore);
      }
      if (IsNegativePlay != false) {
        output.WriteRawTag(104);
        output.WriteBool(IsNegativePlay);
      }
      if (ProtectConsumed != 0L) {
        output.WriteRawTag(112);
        output.WriteInt64(ProtectConsumed);
      }
      if (_unknownFields != null) {
        // Unrecognised fields kept from parsing are written back at the end, so re-serialising
        // keeps data this type does not model.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Adds one tag byte per present field, since all field numbers are below 16, plus the
      // encoded value. For example, KillCount 300 is a two-byte varint, so it costs 1 + 2 = 3
      // bytes, and a KillCount of 0 costs nothing.
      int size = 0;
      if (ResultType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(ResultType);
      }
      if (RankId != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(RankId);
      }
      if (NetScoreDelta != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NetScoreDelta);
      }
      if (ProtectScoreDelta != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProtectScoreDelta);
      }
      if (Ranking != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Ranking);
      }
      if (KillCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(KillCount);
      }
      if (NearDeathCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(NearDeathCount);
      }
      if (AssistCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(AssistCount);
      }
      if (IsMvp != false) {
        // A bool is always a one-byte varint, so a true flag costs its tag byte plus one.
        size += 1 + 1;
      }
      // The codec counts the packed tag, the length prefix and every element's varint together; an
      // empty list adds 0.
      size += titleList_.CalculateSize(_repeated_titleList_codec);
      if (ResultId.Length != 0) {
        // ComputeStringSize includes the length prefix as well as the UTF-8 byte count.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ResultId);
      }
      if (NewNetScore != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NewNetScore);
      }
      if (IsNegativePlay != false) {
        size += 1 + 1;
      }
      if (ProtectConsumed != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ProtectConsumed);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DragonIslandHistoryRecord other) {
      // Merging from null leaves this record unchanged.
      if (other == null) {
        return;
      }
      // A scalar in other overwrites this one only if it is non-default, so merging cannot reset a
      // field to zero. For example, RankId 5 merged with other.RankId 0 stays 5, while
      // other.RankId 7 makes it 7.
      if (other.ResultType != 0) {
        ResultType = other.ResultType;
      }
      if (other.RankId != 0) {
        RankId = other.RankId;
      }
      if (other.NetScoreDelta != 0L) {
        NetScoreDelta = other.NetScoreDelta;
      }
      if (other.ProtectScoreDelta != 0L) {
        ProtectScoreDelta = other.ProtectScoreDelta;
      }
      if (other.Ranking != 0) {
        Ranking = other.Ranking;
      }
      if (other.KillCount != 0) {
        KillCount = other.KillCount;
      }
      if (other.NearDeathCount != 0) {
        NearDeathCount = other.NearDeathCount;
      }
      if (other.AssistCount != 0) {
        AssistCount = other.AssistCount;
      }
      if (other.IsMvp != false) {
        IsMvp = other.IsMvp;
      }
      // Lists are appended rather than replaced: [1,2] merged with [3] gives [1,2,3].
      titleList_.Add(other.titleList_);
      if (other.ResultId.Length != 0) {
        ResultId = other.ResultId;
      }
      if (other.NewNetScore != 0L) {
        NewNetScore = other.NewNetScore;
      }
      if (other.IsNegativePlay != false) {
        IsNegativePlay = other.IsNegativePlay;
      }
      if (other.ProtectConsumed != 0L) {
        ProtectConsumed = other.ProtectConsumed;
      }
      // Unknown fields from both records are combined, with this record's set created if it was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage drives InternalMergeFrom; parsing into a record that already holds data
      // merges into it instead of clearing it.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group; returning here lets an enclosing group parse carry
        // on from that point.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not matched below, including a known field number with an unexpected wire
            // type, is kept in _unknownFields instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a scalar tag appears more than once, each read overwrites the last, so the final
            // value wins.
            ResultType = input.ReadInt32();
            break;
          }
          case 16: {
            RankId = input.ReadInt32();
            break;
          }
          case 24: {
            NetScoreDelta = input.ReadInt64();
            break;
          }
          case 32: {
            ProtectScoreDelta = input.ReadInt64();
            break;
          }
          case 40: {
            Ranking = input.ReadInt32();
            break;
          }
          case 48: {
            KillCount = input.ReadInt32();
            break;
          }
          case 56: {
            NearDeathCount = input.ReadInt32();
            break;
          }
          case 64: {
            AssistCount = input.ReadInt32();
            break;
          }
          case 72: {
            IsMvp = input.ReadBool();
            break;
          }
          // Both the packed form (tag 82) and one-element-per-tag form (tag 80) of field 10 are
          // accepted, and either adds to the existing list.
          case 82:
          case 80: {
            titleList_.AddEntriesFrom(ref input, _repeated_titleList_codec);
            break;
          }
          case 90: {
            // The setter's null check still applies, so a parsed ResultId is never null.
            ResultId = input.ReadString();
            break;
          }
          case 96: {
            NewNetScore = input.ReadInt64();
            break;
          }
          case 104: {
            IsNegativePlay = input.ReadBool();
            break;
          }
          case 112: {
            ProtectConsumed = input.ReadInt64();
            break;
          }
        }
      }
    }
  }

  #endregion
}

#endregion Designer generated code
