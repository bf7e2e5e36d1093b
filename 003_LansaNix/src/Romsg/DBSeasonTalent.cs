using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code
namespace Romsg {

  /// <summary>
  ///赛季天赋
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DBSeasonTalent : pb::IMessage<DBSeasonTalent>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
      #endif
  {
    private static readonly pb::MessageParser<DBSeasonTalent> _parser = new pb::MessageParser<DBSeasonTalent>(() => new DBSeasonTalent());
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DBSeasonTalent> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    #region Constructors
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBSeasonTalent() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBSeasonTalent(DBSeasonTalent other) : this() {
      ro3DefineSyncVersion_ = other.ro3DefineSyncVersion_;
      plan_ = other.plan_.Clone();
      unlockedTrees_ = other.unlockedTrees_.Clone();
      unlockedNode_ = other.unlockedNode_.Clone();
      talentNodes_ = other.talentNodes_.Clone();
      battleOathLevel_ = other.battleOathLevel_;
      battleOathMaxLevel_ = other.battleOathMaxLevel_;
      curPlanId_ = other.curPlanId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DBSeasonTalent Clone() {
      return new DBSeasonTalent(this);
    }
    #endregion

    /// <summary>Field number for the "ro3_define_sync_version" field.</summary>
    public const int Ro3DefineSyncVersionFieldNumber = 9998;
    private long ro3DefineSyncVersion_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Ro3DefineSyncVersion {
      get { return ro3DefineSyncVersion_; }
      set {
        ro3DefineSyncVersion_ = value;
      }
    }

    /// <summary>Field number for the "plan" field.</summary>
    public const int PlanFieldNumber = 1;
    private static readonly pbc::MapField<long, global::Romsg.SeasonTalentPlan>.Codec _map_plan_codec
        = new pbc::MapField<long, global::Romsg.SeasonTalentPlan>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.SeasonTalentPlan.Parser), 10);
    private readonly pbc::MapField<long, global::Romsg.SeasonTalentPlan> plan_ = new pbc::MapField<long, global::Romsg.SeasonTalentPlan>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.SeasonTalentPlan> Plan {
      get { return plan_; }
    }

    /// <summary>Field number for the "unlocked_trees" field.</summary>
    public const int UnlockedTreesFieldNumber = 2;
    private static readonly pbc::MapField<long, bool>.Codec _map_unlockedTrees_codec
        = new pbc::MapField<long, bool>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForBool(16, false), 18);
    private readonly pbc::MapField<long, bool> unlockedTrees_ = new pbc::MapField<long, bool>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, bool> UnlockedTrees {
      get { return unlockedTrees_; }
    }

    /// <summary>Field number for the "unlocked_node" field.</summary>
    public const int UnlockedNodeFieldNumber = 3;
    private static readonly pbc::MapField<long, bool>.Codec _map_unlockedNode_codec
        = new pbc::MapField<long, bool>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForBool(16, false), 26);
    private readonly pbc::MapField<long, bool> unlockedNode_ = new pbc::MapField<long, bool>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, bool> UnlockedNode {
      get { return unlockedNode_; }
    }

    /// <summary>Field number for the "talent_nodes" field.</summary>
    public const int TalentNodesFieldNumber = 4;
    private static readonly pbc::MapField<long, global::Romsg.DBSeasonTalentNode>.Codec _map_talentNodes_codec
        = new pbc::MapField<long, global::Romsg.DBSeasonTalentNode>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBSeasonTalentNode.Parser), 34);
    private readonly pbc::MapField<long, global::Romsg.DBSeasonTalentNode> talentNodes_ = new pbc::MapField<long, global::Romsg.DBSeasonTalentNode>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBSeasonTalentNode> TalentNodes {
      get { return talentNodes_; }
    }

    /// <summary>Field number for the "battle_oath_level" field.</summary>
    public const int BattleOathLevelFieldNumber = 5;
    private long battleOathLevel_;
    /// <summary>
    ///勇冠历练等级
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BattleOathLevel {
      get { return battleOathLevel_; }
      set {
        battleOathLevel_ = value;
      }
    }

    /// <summary>Field number for the "battle_oath_max_level" field.</summary>
    public const int BattleOathMaxLevelFieldNumber = 6;
    private long battleOathMaxLevel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long BattleOathMaxLevel {
      get { return battleOathMaxLevel_; }
      set {
        battleOathMaxLevel_ = value;
      }
    }

    /// <summary>Field number for the "cur_plan_id" field.</summary>
    public const int CurPlanIdFieldNumber = 7;
    private long curPlanId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long CurPlanId {
      get { return curPlanId_; }
      set {
        curPlanId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DBSeasonTalent);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DBSeasonTalent other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Ro3DefineSyncVersion != other.Ro3DefineSyncVersion) return false;
      if (!Plan.Equals(other.Plan)) return false;
      if (!UnlockedTrees.Equals(other.UnlockedTrees)) return false;
      if (!UnlockedNode.Equals(other.UnlockedNode)) return false;
      if (!TalentNodes.Equals(other.TalentNodes)) return false;
      if (BattleOathLevel != other.BattleOathLevel) return false;
      if (BattleOathMaxLevel != other.BattleOathMaxLevel) return false;
      if (CurPlanId != other.CurPlanId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (Ro3DefineSyncVersion != 0L) hash ^= Ro3DefineSyncVersion.GetHashCode();
      hash ^= Plan.GetHashCode();
      hash ^= UnlockedTrees.GetHashCode();
      hash ^= UnlockedNode.GetHashCode();
      hash ^= TalentNodes.GetHashCode();
      if (BattleOathLevel != 0L) hash ^= BattleOathLevel.GetHashCode();
      if (BattleOathMaxLevel != 0L) hash ^= BattleOathMaxLevel.GetHashCode();
      if (CurPlanId != 0L) hash ^= CurPlanId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      output.WriteRawMessage(this);
      #else
      plan_.WriteTo(output, _map_plan_codec);
      unlockedTrees_.WriteTo(output, _map_unlockedTrees_codec);
      unlockedNode_.WriteTo(output, _map_unlockedNode_codec);
      talentNodes_.WriteTo(output, _map_talentNodes_codec);
      if (BattleOathLevel != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(BattleOathLevel);
      }
      if (BattleOathMaxLevel != 0L) {
        output.WriteRawTag(48);
        output.WriteInt64(BattleOathMaxLevel);
      }
      if (CurPlanId != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(CurPlanId);
      }
      if (Ro3DefineSyncVersion != 0L) {
        output.WriteRawTag(240, 240, 4);
        output.WriteInt64(Ro3DefineSyncVersion);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
      #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      plan_.WriteTo(ref output, _map_plan_codec);
      unlockedTrees_.WriteTo(ref output, _map_unlockedTrees_codec);
      unlockedNode_.WriteTo(ref output, _map_unlockedNode_codec);
      talentNodes_.WriteTo(ref output, _map_talentNodes_codec);
      if (BattleOathLevel != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(BattleOathLevel);
      }
      if (BattleOathMaxLevel != 0L) {
        output.WriteRawTag(48);
        output.WriteInt64(BattleOathMaxLevel);
      }
      if (CurPlanId != 0L) {
        output.WriteRawTag(56);
        output.WriteInt64(CurPlanId);
      }
      if (Ro3DefineSyncVersion != 0L) {
        output.WriteRawTag(240, 240, 4);
        output.WriteInt64(Ro3DefineSyncVersion);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    #endif

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Ro3DefineSyncVersion != 0L) {
        size += 3 + pb::CodedOutputStream.ComputeInt64Size(Ro3DefineSyncVersion);
      }
      size += plan_.CalculateSize(_map_plan_codec);
      size += unlockedTrees_.CalculateSize(_map_unlockedTrees_codec);
      size += unlockedNode_.CalculateSize(_map_unlockedNode_codec);
      size += talentNodes_.CalculateSize(_map_talentNodes_codec);
      if (BattleOathLevel != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BattleOathLevel);
      }
      if (BattleOathMaxLevel != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BattleOathMaxLevel);
      }
      if (CurPlanId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(CurPlanId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DBSeasonTalent other) {
      if (other == null) {
        return;
      }
      if (other.Ro3DefineSyncVersion != 0L) {
        Ro3DefineSyncVersion = other.Ro3DefineSyncVersion;
      }
      plan_.MergeFrom(other.plan_);
      unlockedTrees_.MergeFrom(other.unlockedTrees_);
      unlockedNode_.MergeFrom(other.unlockedNode_);
      talentNodes_.MergeFrom(other.talentNodes_);
      if (other.BattleOathLevel != 0L) {
        BattleOathLevel = other.BattleOathLevel;
      }
      if (other.BattleOathMaxLevel != 0L) {
        BattleOathMaxLevel = other.BattleOathMaxLevel;
      }
      if (other.CurPlanId != 0L) {
        CurPlanId = other.CurPlanId;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      input.ReadRawMessage(this);
      #else
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            plan_.AddEntriesFrom(input, _map_plan_codec);
            break;
          }
          case 18: {
            unlockedTrees_.AddEntriesFrom(input, _map_unlockedTrees_codec);
            break;
          }
          case 26: {
            unlockedNode_.AddEntriesFrom(input, _map_unlockedNode_codec);
            break;
          }
          case 34: {
            talentNodes_.AddEntriesFrom(input, _map_talentNodes_codec);
            break;
          }
          case 40: {
            BattleOathLevel = input.ReadInt64();
            break;
          }
          case 48: {
            BattleOathMaxLevel = input.ReadInt64();
            break;
          }
          case 56: {
            CurPlanId = input.ReadInt64();
            break;
          }
          case 79984: {
            Ro3DefineSyncVersion = input.ReadInt64();
            break;
          }
        }
      }
      #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            plan_.AddEntriesFrom(ref input, _map_plan_codec);
            break;
          }
          case 18: {
            unlockedTrees_.AddEntriesFrom(ref input, _map_unlockedTrees_codec);
            break;
          }
          case 26: {
            unlockedNode_.AddEntriesFrom(ref input, _map_unlockedNode_codec);
            break;
          }
          case 34: {
            talentNodes_.AddEntriesFrom(ref input, _map_talentNodes_codec);
            break;
          }
          case 40: {
            BattleOathLevel = input.ReadInt64();
            break;
          }
          case 48: {
            BattleOathMaxLevel = input.ReadInt64();
            break;
          }
          case 56: {
            CurPlanId = input.ReadInt64();
            break;
          }
          case 79984: {
            Ro3DefineSyncVersion = input.ReadInt64();
            break;
          }
        }
      }
    }
    #endif

  }

  /// <summary>
  ///赛季天赋中转
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SeasonTalentPlan : pb::IMessage<SeasonTalentPlan>
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      , pb::IBufferMessage
      #endif
  {
    private static readonly pb::MessageParser<SeasonTalentPlan> _parser = new pb::MessageParser<SeasonTalentPlan>(() => new SeasonTalentPlan());
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SeasonTalentPlan> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Romsg.MGDBReflection.Descriptor.MessageTypes[19]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    #region Constructors
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SeasonTalentPlan() {
      OnConstruction();
    }

    partial void OnConstruction();

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SeasonTalentPlan(SeasonTalentPlan other) : this() {
      talentNodes_ = other.talentNodes_.Clone();
      planName_ = other.planName_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      OnConstruction();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SeasonTalentPlan Clone() {
      return new SeasonTalentPlan(this);
    }
    #endregion

    /// <summary>Field number for the "talent_nodes" field.</summary>
    public const int TalentNodesFieldNumber = 1;
    private static readonly pbc::MapField<long, global::Romsg.DBSeasonTalentNode>.Codec _map_talentNodes_codec
        = new pbc::MapField<long, global::Romsg.DBSeasonTalentNode>.Codec(pb::FieldCodec.ForInt64(8, 0L), pb::FieldCodec.ForMessage(18, global::Romsg.DBSeasonTalentNode.Parser), 10);
    private readonly pbc::MapField<long, global::Romsg.DBSeasonTalentNode> talentNodes_ = new pbc::MapField<long, global::Romsg.DBSeasonTalentNode>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.DBSeasonTalentNode> TalentNodes {
      get { return talentNodes_; }
    }

    /// <summary>Field number for the "plan_name" field.</summary>
    public const int PlanNameFieldNumber = 2;
    private string planName_ = "";
    /// <summary>
    ///天赋模版名字
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PlanName {
      get { return planName_; }
      set {
        planName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SeasonTalentPlan);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SeasonTalentPlan other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!TalentNodes.Equals(other.TalentNodes)) return false;
      if (PlanName != other.PlanName) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= TalentNodes.GetHashCode();
      if (PlanName.Length != 0) hash ^= PlanName.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      output.WriteRawMessage(this);
      #else
      talentNodes_.WriteTo(output, _map_talentNodes_codec);
      if (PlanName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(PlanName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
      #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      talentNodes_.WriteTo(ref output, _map_talentNodes_codec);
      if (PlanName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(PlanName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }
    #endif

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += talentNodes_.CalculateSize(_map_talentNodes_codec);
      if (PlanName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlanName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SeasonTalentPlan other) {
      if (other == null) {
        return;
      }
      talentNodes_.MergeFrom(other.talentNodes_);
      if (other.PlanName.Length != 0) {
        PlanName = other.PlanName;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      input.ReadRawMessage(this);
      #else
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            talentNodes_.AddEntriesFrom(input, _map_talentNodes_codec);
            break;
          }
          case 18: {
            PlanName = input.ReadString();
            break;
          }
        }
      }
      #endif
    }

    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            talentNodes_.AddEntriesFrom(ref input, _map_talentNodes_codec);
            break;
          }
          case 18: {
            PlanName = input.ReadString();
            break;
          }
        }
      }
    }
    #endif

  }

}

#endregion Designer generated code
