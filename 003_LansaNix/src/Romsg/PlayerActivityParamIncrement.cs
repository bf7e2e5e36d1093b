/*
 * Holds one increment record as a protobuf message: a map keyed by long at field 100, plus a oneof
 * named "val" that carries at most one of fourteen sub-messages, with field numbers 10 to 150 in
 * steps of 10, skipping 100. All oneof properties share the single val_ slot, and valCase_ records
 * which of them owns it. Equality, hashing, serialization and size calculation all branch on
 * valCase_, so only the active case is ever compared, hashed, written or counted. The size that
 * CalculateSize reports must match the bytes that InternalWriteTo emits, and the tag bytes in one
 * must agree with the byte counts in the other.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code 

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {
  #region Messages

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class PlayerActivityParamIncrement : pb::IMessage<PlayerActivityParamIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared static parser for reading this message type from bytes; it returns the _parser
    /// instance held by the class.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PlayerActivityParamIncrement> Parser { get { return _parser; } }
    /// <summary>
    /// Holds fields read from input that match no field number declared here, so that they are
    /// written back and counted in the size instead of being dropped; it stays null while there are
    /// none.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor by position in the reflection class's MessageTypes
      // list, so the index must stay in step with the order of message types in that generated
      // reflection data.
      get { return global::Romsg.MGNewActivityIncrementReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface implementation that forwards to the static Descriptor, so reflection
      // through IMessage and through the type see the same descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivityParamIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivityParamIncrement(PlayerActivityParamIncrement other) : this() {
      // Copies the map through its Clone call instead of sharing the other instance's MapField
      // object; the field is readonly, so this initializer-time assignment is the only place it
      // can be replaced.
      taskRenewSegmentTimes_ = other.taskRenewSegmentTimes_.Clone();
      // Copies only the active oneof case; each branch goes through the matching setter, which
      // also sets valCase_. When other.ValCase is None, no branch matches and this instance stays
      // at None.
      switch (other.ValCase) {
        case ValOneofCase.SevenDay:
          SevenDay = other.SevenDay.Clone();
          break;
        case ValOneofCase.SeasonEve:
          SeasonEve = other.SeasonEve.Clone();
          break;
        case ValOneofCase.PronteraDefense:
          PronteraDefense = other.PronteraDefense.Clone();
          break;
        case ValOneofCase.FragmentGather:
          FragmentGather = other.FragmentGather.Clone();
          break;
        case ValOneofCase.Racing:
          Racing = other.Racing.Clone();
          break;
        case ValOneofCase.LevelAward:
          LevelAward = other.LevelAward.Clone();
          break;
        case ValOneofCase.FunctionPreview:
          FunctionPreview = other.FunctionPreview.Clone();
          break;
        case ValOneofCase.WorldExploration:
          WorldExploration = other.WorldExploration.Clone();
          break;
        case ValOneofCase.Journey:
          Journey = other.Journey.Clone();
          break;
        case ValOneofCase.MonthCard:
          MonthCard = other.MonthCard.Clone();
          break;
        case ValOneofCase.TerritoryWar:
          TerritoryWar = other.TerritoryWar.Clone();
          break;
        case ValOneofCase.RainbowKoi:
          RainbowKoi = other.RainbowKoi.Clone();
          break;
        case ValOneofCase.RunRingTask:
          RunRingTask = other.RunRingTask.Clone();
          break;
        case ValOneofCase.BattlePass:
          BattlePass = other.BattlePass.Clone();
          break;
      }

      // Unknown fields are carried over too, so a copy re-serializes to the same content as its
      // source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PlayerActivityParamIncrement Clone() {
      // Delegates to the copy constructor, so the map, the active oneof case and the unknown
      // fields all follow the rules laid out there.
      return new PlayerActivityParamIncrement(this);
    }

    /// <summary>Field number for the "taskRenewSegmentTimes" field.</summary>
    public const int TaskRenewSegmentTimesFieldNumber = 100;
    /// <summary>
    /// Field 100 is a map from long keys to the taskRenewSegmentTimesFieldIncrement sub-message; it
    /// has no setter and is edited in place through the getter, and it lives outside the oneof, so
    /// it can be set together with any val case.
    /// </summary>
    private readonly pbc::MapField<long, global::Romsg.PlayerActivityParamIncrement.Types.taskRenewSegmentTimesFieldIncrement> taskRenewSegmentTimes_ = new pbc::MapField<long, global::Romsg.PlayerActivityParamIncrement.Types.taskRenewSegmentTimesFieldIncrement>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<long, global::Romsg.PlayerActivityParamIncrement.Types.taskRenewSegmentTimesFieldIncrement> TaskRenewSegmentTimes {
      get { return taskRenewSegmentTimes_; }
    }

    /// <summary>Field number for the "sevenDay" field.</summary>
    public const int SevenDayFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.sevenDayFieldIncrement SevenDay {
      // The getter returns null whenever another case, or none, is active, so a caller can test
      // for null without first checking ValCase.
      get { return valCase_ == ValOneofCase.SevenDay ? (global::Romsg.PlayerActivityParamIncrement.Types.sevenDayFieldIncrement) val_ : null; }
      // Every oneof setter writes the shared val_ slot, so setting this case silently discards
      // whatever other case was active before.
      set {
        val_ = value;
        // Assigning null clears the whole oneof to None instead of leaving a null value recorded
        // under this case.
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.SevenDay;
      }
    }

    /// <summary>Field number for the "seasonEve" field.</summary>
    public const int SeasonEveFieldNumber = 20;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.seasonEveFieldIncrement SeasonEve {
      get { return valCase_ == ValOneofCase.SeasonEve ? (global::Romsg.PlayerActivityParamIncrement.Types.seasonEveFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.SeasonEve;
      }
    }

    /// <summary>Field number for the "pronteraDefense" field.</summary>
    public const int PronteraDefenseFieldNumber = 30;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.pronteraDefenseFieldIncrement PronteraDefense {
      get { return valCase_ == ValOneofCase.PronteraDefense ? (global::Romsg.PlayerActivityParamIncrement.Types.pronteraDefenseFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.PronteraDefense;
      }
    }

    /// <summary>Field number for the "fragmentGather" field.</summary>
    public const int FragmentGatherFieldNumber = 40;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.fragmentGatherFieldIncrement FragmentGather {
      get { return valCase_ == ValOneofCase.FragmentGather ? (global::Romsg.PlayerActivityParamIncrement.Types.fragmentGatherFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.FragmentGather;
      }
    }

    /// <summary>Field number for the "racing" field.</summary>
    public const int RacingFieldNumber = 50;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.racingFieldIncrement Racing {
      get { return valCase_ == ValOneofCase.Racing ? (global::Romsg.PlayerActivityParamIncrement.Types.racingFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.Racing;
      }
    }

    /// <summary>Field number for the "levelAward" field.</summary>
    public const int LevelAwardFieldNumber = 60;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.levelAwardFieldIncrement LevelAward {
      get { return valCase_ == ValOneofCase.LevelAward ? (global::Romsg.PlayerActivityParamIncrement.Types.levelAwardFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.LevelAward;
      }
    }

    /// <summary>Field number for the "functionPreview" field.</summary>
    public const int FunctionPreviewFieldNumber = 70;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.functionPreviewFieldIncrement FunctionPreview {
      get { return valCase_ == ValOneofCase.FunctionPreview ? (global::Romsg.PlayerActivityParamIncrement.Types.functionPreviewFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.FunctionPreview;
      }
    }

    /// <summary>Field number for the "worldExploration" field.</summary>
    public const int WorldExplorationFieldNumber = 80;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.worldExplorationFieldIncrement WorldExploration {
      get { return valCase_ == ValOneofCase.WorldExploration ? (global::Romsg.PlayerActivityParamIncrement.Types.worldExplorationFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.WorldExploration;
      }
    }

    /// <summary>Field number for the "journey" field.</summary>
    public const int JourneyFieldNumber = 90;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.journeyFieldIncrement Journey {
      get { return valCase_ == ValOneofCase.Journey ? (global::Romsg.PlayerActivityParamIncrement.Types.journeyFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.Journey;
      }
    }

    /// <summary>Field number for the "monthCard" field.</summary>
    public const int MonthCardFieldNumber = 110;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.monthCardFieldIncrement MonthCard {
      get { return valCase_ == ValOneofCase.MonthCard ? (global::Romsg.PlayerActivityParamIncrement.Types.monthCardFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.MonthCard;
      }
    }

    /// <summary>Field number for the "territoryWar" field.</summary>
    public const int TerritoryWarFieldNumber = 120;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.territoryWarFieldIncrement TerritoryWar {
      get { return valCase_ == ValOneofCase.TerritoryWar ? (global::Romsg.PlayerActivityParamIncrement.Types.territoryWarFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.TerritoryWar;
      }
    }

    /// <summary>Field number for the "rainbowKoi" field.</summary>
    public const int RainbowKoiFieldNumber = 130;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.rainbowKoiFieldIncrement RainbowKoi {
      get { return valCase_ == ValOneofCase.RainbowKoi ? (global::Romsg.PlayerActivityParamIncrement.Types.rainbowKoiFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.RainbowKoi;
      }
    }

    /// <summary>Field number for the "runRingTask" field.</summary>
    public const int RunRingTaskFieldNumber = 140;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.runRingTaskFieldIncrement RunRingTask {
      get { return valCase_ == ValOneofCase.RunRingTask ? (global::Romsg.PlayerActivityParamIncrement.Types.runRingTaskFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.RunRingTask;
      }
    }

    /// <summary>Field number for the "battlePass" field.</summary>
    public const int BattlePassFieldNumber = 150;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PlayerActivityParamIncrement.Types.battlePassFieldIncrement BattlePass {
      get { return valCase_ == ValOneofCase.BattlePass ? (global::Romsg.PlayerActivityParamIncrement.Types.battlePassFieldIncrement) val_ : null; }
      set {
        val_ = value;
        valCase_ = value == null ? ValOneofCase.None : ValOneofCase.BattlePass;
      }
    }

    /// <summary>
    /// Single storage slot shared by all fourteen oneof properties; its runtime type is read back
    /// only through the cast in the getter of the case that valCase_ names.
    /// </summary>
    private object val_;
    /// <summary>Enum of possible cases for the "val" oneof.</summary>
    public enum ValOneofCase {
      /// <summary>
      /// Each enum value equals the field number of its case, for example Journey = 90 and
      /// MonthCard = 110, with no member at 100 because that number belongs to the map field.
      /// </summary>
      None = 0,
      SevenDay = 10,
      SeasonEve = 20,
      PronteraDefense = 30,
      FragmentGather = 40,
      Racing = 50,
      LevelAward = 60,
      FunctionPreview = 70,
      WorldExploration = 80,
      Journey = 90,
      MonthCard = 110,
      TerritoryWar = 120,
      RainbowKoi = 130,
      RunRingTask = 140,
      BattlePass = 150,
    }
    /// <summary>
    /// Starts at None, so a newly built message has no oneof case set until a setter assigns a
    /// non-null value.
    /// </summary>
    private ValOneofCase valCase_ = ValOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ValOneofCase ValCase {
      // Read-only view of the active case; it changes only through the oneof setters and ClearVal.
      get { return valCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearVal() {
      // Resets the case and the slot together, which keeps every getter returning null afterward.
      valCase_ = ValOneofCase.None;
      val_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The "as" cast yields null for any other type or for null, and the typed overload then
      // returns false.
      return Equals(other as PlayerActivityParamIncrement);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PlayerActivityParamIncrement other) {
      // Null is never equal to an instance.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same reference short-circuits to true without comparing any fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // MapField.Equals compares the entries of the two maps instead of the references of the map
      // objects.
      if (!TaskRenewSegmentTimes.Equals(other.TaskRenewSegmentTimes)) return false;
      // Each oneof getter returns null when its case is inactive, so object.Equals treats two
      // inactive cases as equal and compares the values only where a case is active.
      if (!object.Equals(SevenDay, other.SevenDay)) return false;
      if (!object.Equals(SeasonEve, other.SeasonEve)) return false;
      if (!object.Equals(PronteraDefense, other.PronteraDefense)) return false;
      if (!object.Equals(FragmentGather, other.FragmentGather)) return false;
      if (!object.Equals(Racing, other.Racing)) return false;
      if (!object.Equals(LevelAward, other.LevelAward)) return false;
      if (!object.Equals(FunctionPreview, other.FunctionPreview)) return false;
      if (!object.Equals(WorldExploration, other.WorldExploration)) return false;
      if (!object.Equals(Journey, other.Journey)) return false;
      if (!object.Equals(MonthCard, other.MonthCard)) return false;
      if (!object.Equals(TerritoryWar, other.TerritoryWar)) return false;
      if (!object.Equals(RainbowKoi, other.RainbowKoi)) return false;
      if (!object.Equals(RunRingTask, other.RunRingTask)) return false;
      if (!object.Equals(BattlePass, other.BattlePass)) return false;
      // Also compares the case tags, so the result depends on which case is active as well as on
      // the values checked above.
      if (ValCase != other.ValCase) return false;
      // Unknown fields take part in equality, so two messages parsed from inputs with different
      // unrecognized fields are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and folds each part in with XOR, so the order in which the parts are combined
      // does not change the result.
      int hash = 1;
      hash ^= TaskRenewSegmentTimes.GetHashCode();
      // Only the active case adds its hash, which avoids calling GetHashCode on a null getter
      // result.
      if (valCase_ == ValOneofCase.SevenDay) hash ^= SevenDay.GetHashCode();
      if (valCase_ == ValOneofCase.SeasonEve) hash ^= SeasonEve.GetHashCode();
      if (valCase_ == ValOneofCase.PronteraDefense) hash ^= PronteraDefense.GetHashCode();
      if (valCase_ == ValOneofCase.FragmentGather) hash ^= FragmentGather.GetHashCode();
      if (valCase_ == ValOneofCase.Racing) hash ^= Racing.GetHashCode();
      if (valCase_ == ValOneofCase.LevelAward) hash ^= LevelAward.GetHashCode();
      if (valCase_ == ValOneofCase.FunctionPreview) hash ^= FunctionPreview.GetHashCode();
      if (valCase_ == ValOneofCase.WorldExploration) hash ^= WorldExploration.GetHashCode();
      if (valCase_ == ValOneofCase.Journey) hash ^= Journey.GetHashCode();
      if (valCase_ == ValOneofCase.MonthCard) hash ^= MonthCard.GetHashCode();
      if (valCase_ == ValOneofCase.TerritoryWar) hash ^= TerritoryWar.GetHashCode();
      if (valCase_ == ValOneofCase.RainbowKoi) hash ^= RainbowKoi.GetHashCode();
      if (valCase_ == ValOneofCase.RunRingTask) hash ^= RunRingTask.GetHashCode();
      if (valCase_ == ValOneofCase.BattlePass) hash ^= BattlePass.GetHashCode();
      // Mixing in the case number makes the active case itself part of the hash, in line with the
      // ValCase check in Equals.
      hash ^= (int) valCase_;
      // The null check keeps a message that has no unknown fields hashable; Equals compares them
      // the same way.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON diagnostic text, which is also what the DebuggerDisplay attribute on the
      // class shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the writing to the IBufferMessage path below through WriteRawMessage, which writes
      // the fields without a length prefix of their own.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order. Each tag is the field number shifted
      // left by 3 and ORed with wire type 2 for a length-delimited value, then encoded as a
      // varint.
      if (valCase_ == ValOneofCase.SevenDay) {
        // Field 10: (10 << 3) | 2 = 82, which is below 128, so it fits in one varint byte.
        output.WriteRawTag(82);
        output.WriteMessage(SevenDay);
      }
      if (valCase_ == ValOneofCase.SeasonEve) {
        // Field 20: (20 << 3) | 2 = 162; the low 7 bits (34) with the continuation bit set give
        // 162, and 162 >> 7 = 1 gives the second byte, so the tag is 162, 1.
        output.WriteRawTag(162, 1);
        output.WriteMessage(SeasonEve);
      }
      if (valCase_ == ValOneofCase.PronteraDefense) {
        output.WriteRawTag(242, 1);
        output.WriteMessage(PronteraDefense);
      }
      if (valCase_ == ValOneofCase.FragmentGather) {
        output.WriteRawTag(194, 2);
        output.WriteMessage(FragmentGather);
      }
      if (valCase_ == ValOneofCase.Racing) {
        output.WriteRawTag(146, 3);
        output.WriteMessage(Racing);
      }
      if (valCase_ == ValOneofCase.LevelAward) {
        output.WriteRawTag(226, 3);
        output.WriteMessage(LevelAward);
      }
      if (valCase_ == ValOneofCase.FunctionPreview) {
        output.WriteRawTag(178, 4);
        output.WriteMessage(FunctionPreview);
      }
      if (valCase_ == ValOneofCase.WorldExploration) {
        output.WriteRawTag(130, 5);
        output.WriteMessage(WorldExploration);
      }
      if (valCase_ == ValOneofCase.Journey) {
        output.WriteRawTag(210, 5);
        output.WriteMessage(Journey);
      }
      // The map, field 100, is written here, between Journey (90) and MonthCard (110), so the
      // output keeps ascending field-number order; the codec supplies the map entry's tag and its
      // key and value encoding.
      taskRenewSegmentTimes_.WriteTo(ref output, _map_taskRenewSegmentTimes_codec);
      if (valCase_ == ValOneofCase.MonthCard) {
        output.WriteRawTag(242, 6);
        output.WriteMessage(MonthCard);
      }
      if (valCase_ == ValOneofCase.TerritoryWar) {
        output.WriteRawTag(194, 7);
        output.WriteMessage(TerritoryWar);
      }
      if (valCase_ == ValOneofCase.RainbowKoi) {
        output.WriteRawTag(146, 8);
        output.WriteMessage(RainbowKoi);
      }
      if (valCase_ == ValOneofCase.RunRingTask) {
        output.WriteRawTag(226, 8);
        output.WriteMessage(RunRingTask);
      }
      if (valCase_ == ValOneofCase.BattlePass) {
        // Field 150: (150 << 3) | 2 = 1202; 1202 & 127 = 50, and 50 | 128 = 178, while 1202 >> 7 =
        // 9, which gives the two bytes 178, 9.
        output.WriteRawTag(178, 9);
        output.WriteMessage(BattlePass);
      }
      // Unknown fields go last, after every declared field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The total must equal the byte count that InternalWriteTo produces, because writing a
      // length-delimited copy of this message relies on this figure.
      int size = 0;
      // The map codec counts the tag, length and entry bytes of each map entry; an empty map adds
      // nothing.
      size += taskRenewSegmentTimes_.CalculateSize(_map_taskRenewSegmentTimes_codec);
      if (valCase_ == ValOneofCase.SevenDay) {
        // One byte of tag for field 10, since its tag value 82 fits in a single varint byte;
        // ComputeMessageSize adds the length prefix and the body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SevenDay);
      }
      if (valCase_ == ValOneofCase.SeasonEve) {
        // Two bytes of tag for field 20 and higher, since each tag value from 162 up to 1202 lies
        // between 128 and 16383 and therefore takes two varint bytes.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SeasonEve);
      }
      if (valCase_ == ValOneofCase.PronteraDefense) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PronteraDefense);
      }
      if (valCase_ == ValOneofCase.FragmentGather) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FragmentGather);
      }
      if (valCase_ == ValOneofCase.Racing) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Racing);
      }
      if (valCase_ == ValOneofCase.LevelAward) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LevelAward);
      }
      if (valCase_ == ValOneofCase.FunctionPreview) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FunctionPreview);
      }
      if (valCase_ == ValOneofCase.WorldExploration) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(WorldExploration);
      }
      if (valCase_ == ValOneofCase.Journey) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(Journey);
      }
      if (valCase_ == ValOneofCase.MonthCard) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(MonthCard);
      }
      if (valCase_ == ValOneofCase.TerritoryWar) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(TerritoryWar);
      }
      if (valCase_ == ValOneofCase.RainbowKoi) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RainbowKoi);
      }
      if (valCase_ == ValOneofCase.RunRingTask) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(RunRingTask);
      }
      if (valCase_ == ValOneofCase.BattlePass) {
        // The count for the highest case, 150, matches the two tag bytes 178, 9 that
        // InternalWriteTo writes for it.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BattlePass);
      }
      // Unknown fields add their stored byte size only when they are present, in the same way that
      // InternalWriteTo writes them.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }
  }

  #endregion

}

#endregion Designer generated code
