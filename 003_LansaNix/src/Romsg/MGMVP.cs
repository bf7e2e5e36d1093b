/*
 * Defines two protobuf message classes, MVPReportRankInfo and MVPReportRankReq, that hold 64-bit
 * integer and enum fields and convert to and from the protobuf binary wire format.
 * MVPReportRankInfo also holds a repeated list of MVPReportTeamInfo messages. Each class keeps its
 * values in private backing fields behind plain properties. Writing goes from WriteTo through
 * CodedOutputStream.WriteRawMessage into InternalWriteTo, which emits each nonzero field after its
 * tag. Reading goes from MergeFrom(CodedInputStream) through ReadRawMessage into
 * InternalMergeFrom, which dispatches on each tag. CalculateSize must predict exactly the bytes
 * InternalWriteTo emits, and type metadata comes from MGMVPReflection.Descriptor by position.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// The debugger shows this message as its ToString text without quotes. Implementing
  /// IBufferMessage lets the library drive the ref WriteContext and ParseContext methods below
  /// instead of the stream-based path.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class MVPReportRankInfo : pb::IMessage<MVPReportRankInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser for the type; its factory creates an empty instance, and parsing then
    /// fills that instance through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<MVPReportRankInfo> _parser = new pb::MessageParser<MVPReportRankInfo>(() => new MVPReportRankInfo());
    /// <summary>
    /// Holds any fields whose tags the parse switch does not recognise, so they are written back
    /// out unchanged; stays null until the first such field is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MVPReportRankInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 20 is this message's position among the message types in the MGMVP descriptor, so it
      // must stay in step with the order of messages there.
      get { return global::Romsg.MGMVPReflection.Descriptor.MessageTypes[20]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MVPReportRankInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MVPReportRankInfo(MVPReportRankInfo other) : this() {
      // Scalar and enum fields are value types, so assigning them gives the copy independent
      // values.
      ro3DefineSaveVersion_ = other.ro3DefineSaveVersion_;
      ro3DefineDbTerm_ = other.ro3DefineDbTerm_;
      cfgId_ = other.cfgId_;
      tp_ = other.tp_;
      firstPlayerId_ = other.firstPlayerId_;
      endPlayerId_ = other.endPlayerId_;
      timeStamp_ = other.timeStamp_;
      // The list is cloned rather than shared, so adding to or removing from the copy's Teams
      // leaves the original's list unchanged.
      teams_ = other.teams_.Clone();
      deadMs_ = other.deadMs_;
      rarePlayerId_ = other.rarePlayerId_;
      rareTeamId_ = other.rareTeamId_;
      // Unknown fields are cloned too, so a cloned message re-serializes the same unrecognised
      // data as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MVPReportRankInfo Clone() {
      // Clone goes through the copy constructor, so it has the same per-field copying rules.
      return new MVPReportRankInfo(this);
    }

    /// <summary>Field number for the "RO3_DEFINE_SAVE_VERSION" field.</summary>
    public const int Ro3DefineSaveVersionFieldNumber = 9999;
    /// <summary>
    /// Field number 9999 puts this field's tag beyond one or two bytes; see the three-byte tags in
    /// InternalWriteTo and CalculateSize. A value of 0 counts as unset and is never written.
    /// </summary>
    private long ro3DefineSaveVersion_;

    /// <summary>Field number for the "RO3_DEFINE_DB_TERM" field.</summary>
    public const int Ro3DefineDbTermFieldNumber = 10000;
    private long ro3DefineDbTerm_;

    /// <summary>Field number for the "CfgId" field.</summary>
    public const int CfgIdFieldNumber = 1;
    private long cfgId_;

    /// <summary>Field number for the "Tp" field.</summary>
    public const int TpFieldNumber = 2;
    /// <summary>
    /// The enum's zero value is the default; InternalWriteTo, CalculateSize, GetHashCode and
    /// MergeFrom all treat it as absent.
    /// </summary>
    private global::Romsg.MVPRankType tp_;

    /// <summary>Field number for the "FirstPlayerId" field.</summary>
    public const int FirstPlayerIdFieldNumber = 3;
    private long firstPlayerId_;

    /// <summary>Field number for the "EndPlayerId" field.</summary>
    public const int EndPlayerIdFieldNumber = 4;
    private long endPlayerId_;

    /// <summary>Field number for the "TimeStamp" field.</summary>
    public const int TimeStampFieldNumber = 5;
    private long timeStamp_;

    /// <summary>Field number for the "Teams" field.</summary>
    public const int TeamsFieldNumber = 6;
    /// <summary>
    /// Tag 50 is field 6 shifted left by three with wire type 2 (length-delimited), so each team is
    /// written as its own tagged, length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Romsg.MVPReportTeamInfo> _repeated_teams_codec
        = pb::FieldCodec.ForMessage(50, global::Romsg.MVPReportTeamInfo.Parser);
    /// <summary>
    /// Readonly and created with the object, so Teams is never null; callers change the contents of
    /// this list rather than replace it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Romsg.MVPReportTeamInfo> teams_ = new pbc::RepeatedField<global::Romsg.MVPReportTeamInfo>();

    /// <summary>
    ///参与阵营上报 [排行榜]
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Romsg.MVPReportTeamInfo> Teams {
      get { return teams_; }
    }

    /// <summary>Field number for the "DeadMs" field.</summary>
    public const int DeadMsFieldNumber = 7;
    private long deadMs_;

    /// <summary>Field number for the "RarePlayerId" field.</summary>
    public const int RarePlayerIdFieldNumber = 8;
    private long rarePlayerId_;

    /// <summary>Field number for the "RareTeamId" field.</summary>
    public const int RareTeamIdFieldNumber = 9;
    private long rareTeamId_;

    /// <summary>
    /// Setters accept any long with no checks. Setting 0 makes the field indistinguishable from
    /// unset on the wire.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Ro3DefineSaveVersion {
      get { return ro3DefineSaveVersion_; }
      set {
        ro3DefineSaveVersion_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Ro3DefineDbTerm {
      get { return ro3DefineDbTerm_; }
      set {
        ro3DefineDbTerm_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CfgId {
      get { return cfgId_; }
      set {
        cfgId_ = value;
      }
    }

    /// <summary>
    /// The enum setter accepts any value, including numbers with no named member, and 0 is treated
    /// as not set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.MVPRankType Tp {
      get { return tp_; }
      set {
        tp_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long FirstPlayerId {
      get { return firstPlayerId_; }
      set {
        firstPlayerId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long EndPlayerId {
      get { return endPlayerId_; }
      set {
        endPlayerId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TimeStamp {
      get { return timeStamp_; }
      set {
        timeStamp_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long DeadMs {
      get { return deadMs_; }
      set {
        deadMs_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long RarePlayerId {
      get { return rarePlayerId_; }
      set {
        rarePlayerId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long RareTeamId {
      get { return rareTeamId_; }
      set {
        rareTeamId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast yields null for objects of any other type, and the typed overload returns
      // false for null.
      return Equals(other as MVPReportRankInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MVPReportRankInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Comparing an instance with itself short-circuits to true before the per-field checks.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared one at a time and the first difference returns false, so field order
      // here has no effect on the result.
      if (Ro3DefineSaveVersion != other.Ro3DefineSaveVersion) return false;
      if (Ro3DefineDbTerm != other.Ro3DefineDbTerm) return false;
      if (CfgId != other.CfgId) return false;
      if (Tp != other.Tp) return false;
      if (FirstPlayerId != other.FirstPlayerId) return false;
      if (EndPlayerId != other.EndPlayerId) return false;
      if (TimeStamp != other.TimeStamp) return false;
      // Teams equality is delegated to RepeatedField.Equals, which compares the two lists element
      // by element.
      if(!teams_.Equals(other.teams_)) return false;
      if (DeadMs != other.DeadMs) return false;
      if (RarePlayerId != other.RarePlayerId) return false;
      if (RareTeamId != other.RareTeamId) return false;
      // The static object.Equals treats two null unknown-field sets as equal, so messages with no
      // unrecognised data compare equal on that part.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only nonzero fields, matching how zero means unset in
      // Equals and on the wire.
      int hash = 1;
      if (Ro3DefineSaveVersion != 0L) hash ^= Ro3DefineSaveVersion.GetHashCode();
      if (Ro3DefineDbTerm != 0L) hash ^= Ro3DefineDbTerm.GetHashCode();
      if (CfgId != 0L) hash ^= CfgId.GetHashCode();
      if (Tp != 0) hash ^= Tp.GetHashCode();
      if (FirstPlayerId != 0L) hash ^= FirstPlayerId.GetHashCode();
      if (EndPlayerId != 0L) hash ^= EndPlayerId.GetHashCode();
      if (TimeStamp != 0L) hash ^= TimeStamp.GetHashCode();
      // Teams always contributes, even when empty, because the list itself is never null.
      hash ^= teams_.GetHashCode();
      if (DeadMs != 0L) hash ^= DeadMs.GetHashCode();
      if (RarePlayerId != 0L) hash ^= RarePlayerId.GetHashCode();
      if (RareTeamId != 0L) hash ^= RareTeamId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON diagnostic form from the protobuf library, which is also what the
      // debugger display shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo below through the IBufferMessage
      // interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field number order. Tag 8 is field 1 shifted left by three with
      // wire type 0 (varint), and fields below 16 fit their tag in one byte.
      if (CfgId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(CfgId);
      }
      if (Tp != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Tp);
      }
      if (FirstPlayerId != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(FirstPlayerId);
      }
      if (EndPlayerId != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(EndPlayerId);
      }
      if (TimeStamp != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(TimeStamp);
      }
      // Writes nothing for an empty list; otherwise it writes one tag-50 entry per team, in list
      // order.
      teams_.WriteTo(ref output, _repeated_teams_codec);
      if (DeadMs != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(DeadMs);
      }
      if (RarePlayerId != 0L) {
        output.WriteRawTag(64);
        output.WriteInt64(RarePlayerId);
      }
      if (RareTeamId != 0L) {
        output.WriteRawTag(72);
        output.WriteInt64(RareTeamId);
      }
      // Tag value 79992 is 9999 times 8. As a varint its low seven bits 120 with the continuation
      // bit give 248, the next seven bits 112 with the continuation bit give 240, and the
      // remaining 4 ends it.
      if (Ro3DefineSaveVersion != 0L) {
        output.WriteRawTag(248, 240, 4);
        output.WriteInt64(Ro3DefineSaveVersion);
      }
      if (Ro3DefineDbTerm != 0L) {
        // Tag value 80000 is 10000 times 8. Its varint bytes work out as 0 plus 128 giving 128,
        // then 113 plus 128 giving 241, then 4.
        output.WriteRawTag(128, 241, 4);
        output.WriteInt64(Ro3DefineDbTerm);
      }
      // Unrecognised fields from an earlier parse are appended after the known ones, so data read
      // from a newer message layout is kept on re-write.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The total must equal the byte count InternalWriteTo produces. The fields are summed in a
      // different order here, which is harmless because only the total is used.
      int size = 0;
      if (Ro3DefineSaveVersion != 0L) {
        // The 3 is the three-byte tag worked out in InternalWriteTo; the varint size of the value
        // is added to it.
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineSaveVersion);
      }
      if (Ro3DefineDbTerm != 0L) {
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineDbTerm);
      }
      if (CfgId != 0L) {
        // A one-byte tag plus the varint length of the value. For example, CfgId 300 needs two
        // varint bytes, giving 3.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CfgId);
      }
      if (Tp != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Tp);
      }
      if (FirstPlayerId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(FirstPlayerId);
      }
      if (EndPlayerId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(EndPlayerId);
      }
      if (TimeStamp != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(TimeStamp);
      }
      // Includes each team's tag, length prefix and body; an empty list adds 0.
      size += teams_.CalculateSize(_repeated_teams_codec);
      if (DeadMs != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(DeadMs);
      }
      if (RarePlayerId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(RarePlayerId);
      }
      if (RareTeamId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(RareTeamId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MVPReportRankInfo other) {
      // Merging from null leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only nonzero source values overwrite, so a merge can never reset a field to 0.
      if (other.Ro3DefineSaveVersion != 0L) {
        Ro3DefineSaveVersion = other.Ro3DefineSaveVersion;
      }
      if (other.Ro3DefineDbTerm != 0L) {
        Ro3DefineDbTerm = other.Ro3DefineDbTerm;
      }
      if (other.CfgId != 0L) {
        CfgId = other.CfgId;
      }
      if (other.Tp != 0) {
        Tp = other.Tp;
      }
      if (other.FirstPlayerId != 0L) {
        FirstPlayerId = other.FirstPlayerId;
      }
      if (other.EndPlayerId != 0L) {
        EndPlayerId = other.EndPlayerId;
      }
      if (other.TimeStamp != 0L) {
        TimeStamp = other.TimeStamp;
      }
      // Teams are appended, not replaced, so merging the same source twice duplicates its entries.
      teams_.Add(other.teams_);
      if (other.DeadMs != 0L) {
        DeadMs = other.DeadMs;
      }
      if (other.RarePlayerId != 0L) {
        RarePlayerId = other.RarePlayerId;
      }
      if (other.RareTeamId != 0L) {
        RareTeamId = other.RareTeamId;
      }
      // Unknown fields from both messages are combined; the result stays null only if both sides
      // are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into InternalMergeFrom below through the IBufferMessage
      // interface.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Reading into an existing
      // instance merges, so fields already set stay unless the input repeats them.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below, including a known field sent with an unexpected wire type,
            // is kept in _unknownFields instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If a scalar field appears more than once in the input, the last value read wins.
            CfgId = input.ReadInt64();
            break;
          }
          case 16: {
            // The raw integer is cast directly, so numbers without a named MVPRankType member are
            // kept as they are.
            Tp = (global::Romsg.MVPRankType) input.ReadEnum();
            break;
          }
          case 24: {
            FirstPlayerId = input.ReadInt64();
            break;
          }
          case 32: {
            EndPlayerId = input.ReadInt64();
            break;
          }
          case 40: {
            TimeStamp = input.ReadInt64();
            break;
          }
          case 50: {
            // Each tag-50 entry adds one team; entries are never deduplicated.
            teams_.AddEntriesFrom(ref input, _repeated_teams_codec);
            break;
          }
          case 56: {
            DeadMs = input.ReadInt64();
            break;
          }
          case 64: {
            RarePlayerId = input.ReadInt64();
            break;
          }
          case 72: {
            RareTeamId = input.ReadInt64();
            break;
          }
          // 79992 is the decoded form of the three bytes 248, 240, 4 written for field 9999.
          case 79992: {
            Ro3DefineSaveVersion = input.ReadInt64();
            break;
          }
          // 80000 is the decoded form of the three bytes 128, 241, 4 written for field 10000.
          case 80000: {
            Ro3DefineDbTerm = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Follows the same message pattern as MVPReportRankInfo, with four scalar fields, no list and no
  /// high-numbered fields, so every tag fits in one byte.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class MVPReportRankReq : pb::IMessage<MVPReportRankReq>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<MVPReportRankReq> _parser = new pb::MessageParser<MVPReportRankReq>(() => new MVPReportRankReq());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<MVPReportRankReq> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 21 is the position among the MGMVP descriptor's message types, next after
      // MVPReportRankInfo.
      get { return global::Romsg.MGMVPReflection.Descriptor.MessageTypes[21]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MVPReportRankReq() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MVPReportRankReq(MVPReportRankReq other) : this() {
      // All four fields are value types, so the copy shares no state with the source except
      // through the cloned unknown-field set.
      cfgId_ = other.cfgId_;
      tp_ = other.tp_;
      area_ = other.area_;
      reportVersion_ = other.reportVersion_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public MVPReportRankReq Clone() {
      return new MVPReportRankReq(this);
    }

    /// <summary>Field number for the "CfgId" field.</summary>
    public const int CfgIdFieldNumber = 1;
    private long cfgId_;

    /// <summary>Field number for the "Tp" field.</summary>
    public const int TpFieldNumber = 2;
    private global::Romsg.MVPRankType tp_;

    /// <summary>Field number for the "Area" field.</summary>
    public const int AreaFieldNumber = 3;
    /// <summary>
    /// Like every field here, 0 means unset and is skipped when writing, hashing and merging.
    /// </summary>
    private long area_;

    /// <summary>Field number for the "ReportVersion" field.</summary>
    public const int ReportVersionFieldNumber = 4;
    private long reportVersion_;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CfgId {
      get { return cfgId_; }
      set {
        cfgId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.MVPRankType Tp {
      get { return tp_; }
      set {
        tp_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Area {
      get { return area_; }
      set {
        area_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ReportVersion {
      get { return reportVersion_; }
      set {
        reportVersion_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Objects of any other type become null through the as-cast and compare unequal.
      return Equals(other as MVPReportRankReq);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(MVPReportRankReq other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The four fields are compared in declaration order, and the first mismatch ends the check.
      if (CfgId != other.CfgId) return false;
      if (Tp != other.Tp) return false;
      if (Area != other.Area) return false;
      if (ReportVersion != other.ReportVersion) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Zero fields are left out of the hash, so a default instance hashes to 1 unless unknown
      // fields are present.
      int hash = 1;
      if (CfgId != 0L) hash ^= CfgId.GetHashCode();
      if (Tp != 0) hash ^= Tp.GetHashCode();
      if (Area != 0L) hash ^= Area.GetHashCode();
      if (ReportVersion != 0L) hash ^= ReportVersion.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives the JSON diagnostic text, which is also what the debugger display shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tags 8, 16, 24 and 32 are field numbers 1 to 4 with wire type 0, written in ascending
      // order.
      if (CfgId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(CfgId);
      }
      if (Tp != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Tp);
      }
      if (Area != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(Area);
      }
      if (ReportVersion != 0L) {
        output.WriteRawTag(32);
        output.WriteInt64(ReportVersion);
      }
      // Any unrecognised fields kept from parsing go out last, after the known ones.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Each set field costs one tag byte plus its varint length; the total must match what
      // InternalWriteTo writes.
      int size = 0;
      if (CfgId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CfgId);
      }
      if (Tp != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Tp);
      }
      if (Area != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Area);
      }
      if (ReportVersion != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ReportVersion);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(MVPReportRankReq other) {
      // A null source is ignored rather than raising an error.
      if (other == null) {
        return;
      }
      // Only nonzero values from the source overwrite, so existing values survive a merge from a
      // default instance.
      if (other.CfgId != 0L) {
        CfgId = other.CfgId;
      }
      if (other.Tp != 0) {
        Tp = other.Tp;
      }
      if (other.Area != 0L) {
        Area = other.Area;
      }
      if (other.ReportVersion != 0L) {
        ReportVersion = other.ReportVersion;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to InternalMergeFrom through ReadRawMessage.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // The loop runs until ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Unlisted tags are stored in _unknownFields so they are written back out unchanged.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            CfgId = input.ReadInt64();
            break;
          }
          case 16: {
            // The enum is cast from the raw integer without checking that it names a member.
            Tp = (global::Romsg.MVPRankType) input.ReadEnum();
            break;
          }
          case 24: {
            Area = input.ReadInt64();
            break;
          }
          case 32: {
            // A repeated ReportVersion in the input leaves the last value read.
            ReportVersion = input.ReadInt64();
            break;
          }
        }
      }
    }

  }
}

#endregion
