/*
 * Models a protocol-buffers message with three scalar fields and an "activity" oneof that holds at
 * most one of twenty-six payload messages, kept in one object slot plus a case enum. Bytes come in
 * through Parser or MergeFrom(CodedInputStream), both of which reach InternalMergeFrom, which
 * dispatches on each decoded tag. Output goes from WriteTo into InternalWriteTo, and CalculateSize
 * must predict that exact byte count. The copy constructor, MergeFrom(other), Equals, GetHashCode
 * and serialization all branch on the same case enum, so a new payload must be added to each of
 * them and to the enum.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// The debugger shows an instance through ToString, which renders JSON text. The class is sealed
  /// and implements both the stream-based IMessage contract and IBufferMessage, whose ref-context
  /// methods do the real reading and writing.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class CommonActivityRes : pb::IMessage<CommonActivityRes>
      , pb::IBufferMessage
      {
    /// <summary>
    /// A single shared parser whose factory builds an empty instance for each parse, so the parsed
    /// state lives in the new object and never in the parser.
    /// </summary>
    private static readonly pb::MessageParser<CommonActivityRes> _parser = new pb::MessageParser<CommonActivityRes>(() => new CommonActivityRes());
    /// <summary>
    /// Holds fields whose tags InternalMergeFrom does not recognise, or that carry an unexpected
    /// wire type, so that they survive a parse-then-write round trip. It stays null until the first
    /// such field arrives, and every use of it checks for null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// The entry point for decoding this type from bytes or streams. It returns the same shared
    /// instance on every call.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<CommonActivityRes> Parser { get { return _parser; } }

    /// <summary>
    /// Reflection metadata for this message, taken as index 9 in the message list of the
    /// MGNewActivityReflection file descriptor. If messages are reordered in that descriptor, this
    /// index must change with them.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Romsg.MGNewActivityReflection.Descriptor.MessageTypes[9]; }
    }

    /// <summary>
    /// Explicit interface form so that code holding a plain IMessage gets the same static
    /// descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves every field at its default: Result, ActivityId and RequestId at zero, activity_ null,
    /// and the case at None. This is the empty state that Parser's factory and MergeFrom start
    /// from.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CommonActivityRes() {
    }

    /// <summary>
    /// Copy constructor used by Clone. It chains to the empty constructor, copies the three scalars
    /// directly, then rebuilds the oneof through its typed setter, so the copy's case tag is set by
    /// the same rule as any other assignment.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CommonActivityRes(CommonActivityRes other) : this() {
      // Plain value copies of int and long. No null or range handling is needed, and zero copies
      // as zero.
      result_ = other.result_;
      activityId_ = other.activityId_;
      requestId_ = other.requestId_;
      // Only the active member is copied. When the source's case is None, no branch matches and
      // the copy stays None. A non-None case means the source's payload is non-null, because every
      // setter maps null to None, so the Clone calls below cannot hit a null.
      switch (other.ActivityCase) {
        case ActivityOneofCase.GetRewardCommon:
          // The copy gets the result of the payload's own Clone rather than the source's instance.
          // Assigning through the property also sets activityCase_ to GetRewardCommon.
          GetRewardCommon = other.GetRewardCommon.Clone();
          break;
        case ActivityOneofCase.SeasonEveSelectWish:
          SeasonEveSelectWish = other.SeasonEveSelectWish.Clone();
          break;
        case ActivityOneofCase.SeasonEvePlayChapter:
          SeasonEvePlayChapter = other.SeasonEvePlayChapter.Clone();
          break;
        case ActivityOneofCase.SeasonEveClaimAward:
          SeasonEveClaimAward = other.SeasonEveClaimAward.Clone();
          break;
        case ActivityOneofCase.SeasonEveGetInfo:
          SeasonEveGetInfo = other.SeasonEveGetInfo.Clone();
          break;
        case ActivityOneofCase.SeasonEveFindClue:
          SeasonEveFindClue = other.SeasonEveFindClue.Clone();
          break;
        case ActivityOneofCase.FragmentGatherAsk:
          FragmentGatherAsk = other.FragmentGatherAsk.Clone();
          break;
        case ActivityOneofCase.FragmentGatherAskFinished:
          FragmentGatherAskFinished = other.FragmentGatherAskFinished.Clone();
          break;
        case ActivityOneofCase.FragmentGatherSend:
          FragmentGatherSend = other.FragmentGatherSend.Clone();
          break;
        case ActivityOneofCase.FragmentGatherCraft:
          FragmentGatherCraft = other.FragmentGatherCraft.Clone();
          break;
        case ActivityOneofCase.FragmentGatherProgress:
          FragmentGatherProgress = other.FragmentGatherProgress.Clone();
          break;
        case ActivityOneofCase.PronteraDefenseDonate:
          PronteraDefenseDonate = other.PronteraDefenseDonate.Clone();
          break;
        case ActivityOneofCase.PronteraDefenseGuildDefense:
          PronteraDefenseGuildDefense = other.PronteraDefenseGuildDefense.Clone();
          break;
        case ActivityOneofCase.LevelAwardGetReward:
          LevelAwardGetReward = other.LevelAwardGetReward.Clone();
          break;
        case ActivityOneofCase.FunctionPreviewGetReward:
          FunctionPreviewGetReward = other.FunctionPreviewGetReward.Clone();
          break;
        case ActivityOneofCase.FillPhaseNodeRes:
          FillPhaseNodeRes = other.FillPhaseNodeRes.Clone();
          break;
        case ActivityOneofCase.JourneyComplete:
          JourneyComplete = other.JourneyComplete.Clone();
          break;
        case ActivityOneofCase.JourneyReportEnterTime:
          JourneyReportEnterTime = other.JourneyReportEnterTime.Clone();
          break;
        case ActivityOneofCase.JourneyGetPlayerComplete:
          JourneyGetPlayerComplete = other.JourneyGetPlayerComplete.Clone();
          break;
        case ActivityOneofCase.JourneyReportOpenCompletePanel:
          JourneyReportOpenCompletePanel = other.JourneyReportOpenCompletePanel.Clone();
          break;
        case ActivityOneofCase.JourneyDungeonRestart:
          JourneyDungeonRestart = other.JourneyDungeonRestart.Clone();
          break;
        case ActivityOneofCase.GainMonthCardDailyAward:
          GainMonthCardDailyAward = other.GainMonthCardDailyAward.Clone();
          break;
        case ActivityOneofCase.BattlePassClaimReward:
          BattlePassClaimReward = other.BattlePassClaimReward.Clone();
          break;
        case ActivityOneofCase.BattlePassMarkUnlockViewed:
          BattlePassMarkUnlockViewed = other.BattlePassMarkUnlockViewed.Clone();
          break;
        case ActivityOneofCase.BattlePassBuyLevel:
          BattlePassBuyLevel = other.BattlePassBuyLevel.Clone();
          break;
        case ActivityOneofCase.BattlePassGift:
          BattlePassGift = other.BattlePassGift.Clone();
          break;
      }

      // Unknown fields are copied as well, so a cloned message writes the same unrecognised bytes
      // as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns a new instance built by the copy constructor. Later changes to the clone's scalars
    /// or oneof slot do not affect this object.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CommonActivityRes Clone() {
      return new CommonActivityRes(this);
    }

    /// <summary>Field number for the "result" field.</summary>
    public const int ResultFieldNumber = 1;
    /// <summary>
    /// Backing store for field 1, written as an int32 varint. Zero is the default and is not
    /// serialized. A negative value is sign-extended on the wire, so for example -1 costs ten
    /// payload bytes against one byte for 1.
    /// </summary>
    private int result_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Result {
      get { return result_; }
      // The setter does no validation, and any int value is accepted.
      set {
        result_ = value;
      }
    }

    /// <summary>Field number for the "activityId" field.</summary>
    public const int ActivityIdFieldNumber = 2;
    /// <summary>
    /// Backing store for field 2, an int64 varint. As with Result, zero means absent: it is skipped
    /// on the wire, in hashing, and by MergeFrom.
    /// </summary>
    private long activityId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long ActivityId {
      get { return activityId_; }
      set {
        activityId_ = value;
      }
    }

    /// <summary>Field number for the "requestId" field.</summary>
    public const int RequestIdFieldNumber = 3;
    /// <summary>
    /// Backing store for field 3, an int64 varint that follows the same zero-is-absent rule. It
    /// goes on the wire with the one-byte tag 24, which is (3 &lt;&lt; 3) | 0.
    /// </summary>
    private long requestId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long RequestId {
      get { return requestId_; }
      set {
        requestId_ = value;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int GetRewardCommonFieldNumber = 4;
    /// <summary>
    /// Oneof member for field 4, encoded with the one-byte tag 34, which is (4 &lt;&lt; 3) | 2 for
    /// a length-delimited message. Every oneof property below follows the same get and set pattern,
    /// and only the type, field number and tag differ.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NewActivityGetRewardCommonResp GetRewardCommon {
      // The getter casts only when the stored case matches, so reading any member other than the
      // active one returns null instead of throwing an invalid cast. With JourneyComplete active,
      // for example, this getter yields null.
      get { return activityCase_ == ActivityOneofCase.GetRewardCommon ? (global::Romsg.NewActivityGetRewardCommonResp) activity_ : null; }
      set {
        // Assigning replaces whatever member was stored, because all twenty-six properties share
        // activity_. Assigning null sets the case to None, so the message ends up with no active
        // member at all, not just this one cleared. This keeps the rule that a non-None case
        // always comes with a non-null payload of the matching type.
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.GetRewardCommon;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int SeasonEveSelectWishFieldNumber = 5;
    /// <summary>
    /// Field 5, one-byte tag (5 &lt;&lt; 3) | 2 = 42. It shares activity_ with the other members,
    /// so setting it discards any other active payload.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.SeasonEveSelectWishResp SeasonEveSelectWish {
      get { return activityCase_ == ActivityOneofCase.SeasonEveSelectWish ? (global::Romsg.SeasonEveSelectWishResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.SeasonEveSelectWish;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int SeasonEvePlayChapterFieldNumber = 6;
    /// <summary>
    /// Field 6, one-byte tag (6 &lt;&lt; 3) | 2 = 50. Reading it while another member is active
    /// returns null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.SeasonEvePlayChapterResp SeasonEvePlayChapter {
      get { return activityCase_ == ActivityOneofCase.SeasonEvePlayChapter ? (global::Romsg.SeasonEvePlayChapterResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.SeasonEvePlayChapter;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int SeasonEveClaimAwardFieldNumber = 7;
    /// <summary>
    /// Field 7, one-byte tag (7 &lt;&lt; 3) | 2 = 58. Setting it to null resets the case to None.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.SeasonEveClaimAwardResp SeasonEveClaimAward {
      get { return activityCase_ == ActivityOneofCase.SeasonEveClaimAward ? (global::Romsg.SeasonEveClaimAwardResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.SeasonEveClaimAward;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int SeasonEveGetInfoFieldNumber = 8;
    /// <summary>
    /// Field 8, one-byte tag 66. The property name and the payload type name differ here, and the
    /// case enum member follows the property name.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.SeasonEveGetGlobalInfoResp SeasonEveGetInfo {
      get { return activityCase_ == ActivityOneofCase.SeasonEveGetInfo ? (global::Romsg.SeasonEveGetGlobalInfoResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.SeasonEveGetInfo;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int SeasonEveFindClueFieldNumber = 9;
    /// <summary>
    /// Field 9, one-byte tag (9 &lt;&lt; 3) | 2 = 74. It is the highest field number in this
    /// message that still fits a one-byte tag. Fields up to 15 would fit, but 10 to 15 are not
    /// used.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.SeasonEveFindClueResp SeasonEveFindClue {
      get { return activityCase_ == ActivityOneofCase.SeasonEveFindClue ? (global::Romsg.SeasonEveFindClueResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.SeasonEveFindClue;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int FragmentGatherAskFieldNumber = 16;
    /// <summary>
    /// Field 16 is the first member whose tag needs two bytes. 16 &lt;&lt; 3 | 2 = 130 is at least
    /// 128, so the varint splits into 130 &amp; 127 | 128 = 130, followed by 130 &gt;&gt; 7 = 1. It
    /// is written as (130, 1) and decoded back to 130.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NewActivityFragmentGatherAskResp FragmentGatherAsk {
      get { return activityCase_ == ActivityOneofCase.FragmentGatherAsk ? (global::Romsg.NewActivityFragmentGatherAskResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.FragmentGatherAsk;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int FragmentGatherAskFinishedFieldNumber = 17;
    /// <summary>
    /// Field 17, tag value (17 &lt;&lt; 3) | 2 = 138, which is written as the two bytes (138, 1).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NewActivityFragmentGatherAskFinishedResp FragmentGatherAskFinished {
      get { return activityCase_ == ActivityOneofCase.FragmentGatherAskFinished ? (global::Romsg.NewActivityFragmentGatherAskFinishedResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.FragmentGatherAskFinished;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int FragmentGatherSendFieldNumber = 18;
    /// <summary>
    /// Field 18, tag value 146, which is written as the two bytes (146, 1).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NewActivityFragmentGatherSendResp FragmentGatherSend {
      get { return activityCase_ == ActivityOneofCase.FragmentGatherSend ? (global::Romsg.NewActivityFragmentGatherSendResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.FragmentGatherSend;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int FragmentGatherCraftFieldNumber = 19;
    /// <summary>
    /// Field 19, tag value 154, which is written as the two bytes (154, 1).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NewActivityFragmentGatherCraftResp FragmentGatherCraft {
      get { return activityCase_ == ActivityOneofCase.FragmentGatherCraft ? (global::Romsg.NewActivityFragmentGatherCraftResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.FragmentGatherCraft;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int FragmentGatherProgressFieldNumber = 20;
    /// <summary>
    /// Field 20, tag value (20 &lt;&lt; 3) | 2 = 162, which is written as the two bytes (162, 1).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.NewActivityFragmentGatherProgressResp FragmentGatherProgress {
      get { return activityCase_ == ActivityOneofCase.FragmentGatherProgress ? (global::Romsg.NewActivityFragmentGatherProgressResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.FragmentGatherProgress;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int PronteraDefenseDonateFieldNumber = 30;
    /// <summary>
    /// Field 30, tag value (30 &lt;&lt; 3) | 2 = 242, which is written as the two bytes (242, 1).
    /// Field numbers 21 to 29 are not used.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PronteraDefenseDonateResp PronteraDefenseDonate {
      get { return activityCase_ == ActivityOneofCase.PronteraDefenseDonate ? (global::Romsg.PronteraDefenseDonateResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.PronteraDefenseDonate;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int PronteraDefenseGuildDefenseFieldNumber = 31;
    /// <summary>
    /// Field 31, tag value 250, which is written as the two bytes (250, 1). This is the last field
    /// whose second tag byte is 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.PronteraDefenseGuildDefenseResp PronteraDefenseGuildDefense {
      get { return activityCase_ == ActivityOneofCase.PronteraDefenseGuildDefense ? (global::Romsg.PronteraDefenseGuildDefenseResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.PronteraDefenseGuildDefense;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int LevelAwardGetRewardFieldNumber = 50;
    /// <summary>
    /// Field 50, tag value (50 &lt;&lt; 3) | 2 = 402. The low seven bits are 402 - 384 = 18,
    /// written with the continuation bit as 146, then 402 &gt;&gt; 7 = 3. The bytes are (146, 3).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.GetThreeDayLevelAwardRsp LevelAwardGetReward {
      get { return activityCase_ == ActivityOneofCase.LevelAwardGetReward ? (global::Romsg.GetThreeDayLevelAwardRsp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.LevelAwardGetReward;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int FunctionPreviewGetRewardFieldNumber = 51;
    /// <summary>
    /// Field 51, tag value 410. The low seven bits are 26, giving 154 with the continuation bit, so
    /// the bytes are (154, 3).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.GetThreeDayFunctionPreviewAwardRsp FunctionPreviewGetReward {
      get { return activityCase_ == ActivityOneofCase.FunctionPreviewGetReward ? (global::Romsg.GetThreeDayFunctionPreviewAwardRsp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.FunctionPreviewGetReward;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int FillPhaseNodeResFieldNumber = 60;
    /// <summary>
    /// Field 60, tag value (60 &lt;&lt; 3) | 2 = 482. The low seven bits are 98, giving 226,
    /// followed by 3, so the bytes are (226, 3).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.WorldExplorationFillPhaseNodeRes FillPhaseNodeRes {
      get { return activityCase_ == ActivityOneofCase.FillPhaseNodeRes ? (global::Romsg.WorldExplorationFillPhaseNodeRes) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.FillPhaseNodeRes;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int JourneyCompleteFieldNumber = 71;
    /// <summary>
    /// Field 71, tag value 570. The low seven bits are 58, giving 186, followed by 570 &gt;&gt; 7 =
    /// 4, so the bytes are (186, 4).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.JourneyCompleteResp JourneyComplete {
      get { return activityCase_ == ActivityOneofCase.JourneyComplete ? (global::Romsg.JourneyCompleteResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.JourneyComplete;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int JourneyReportEnterTimeFieldNumber = 72;
    /// <summary>
    /// Field 72, tag value 578, which is written as the two bytes (194, 4).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.JourneyReportEnterTimeResp JourneyReportEnterTime {
      get { return activityCase_ == ActivityOneofCase.JourneyReportEnterTime ? (global::Romsg.JourneyReportEnterTimeResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.JourneyReportEnterTime;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int JourneyGetPlayerCompleteFieldNumber = 73;
    /// <summary>
    /// Field 73, tag value 586, which is written as the two bytes (202, 4).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.JourneyGetPlayerCompleteResp JourneyGetPlayerComplete {
      get { return activityCase_ == ActivityOneofCase.JourneyGetPlayerComplete ? (global::Romsg.JourneyGetPlayerCompleteResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.JourneyGetPlayerComplete;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int JourneyReportOpenCompletePanelFieldNumber = 74;
    /// <summary>
    /// Field 74, tag value 594, which is written as the two bytes (210, 4).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.JourneyReportOpenCompletePanelResp JourneyReportOpenCompletePanel {
      get { return activityCase_ == ActivityOneofCase.JourneyReportOpenCompletePanel ? (global::Romsg.JourneyReportOpenCompletePanelResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.JourneyReportOpenCompletePanel;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int JourneyDungeonRestartFieldNumber = 75;
    /// <summary>
    /// Field 75, tag value 602, which is written as the two bytes (218, 4).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.JourneyDungeonRestartResp JourneyDungeonRestart {
      get { return activityCase_ == ActivityOneofCase.JourneyDungeonRestart ? (global::Romsg.JourneyDungeonRestartResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.JourneyDungeonRestart;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int GainMonthCardDailyAwardFieldNumber = 90;
    /// <summary>
    /// Field 90, tag value (90 &lt;&lt; 3) | 2 = 722. The low seven bits are 82, giving 210,
    /// followed by 722 &gt;&gt; 7 = 5, so the bytes are (210, 5).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.GainMonthCardDailyAwardResp GainMonthCardDailyAward {
      get { return activityCase_ == ActivityOneofCase.GainMonthCardDailyAward ? (global::Romsg.GainMonthCardDailyAwardResp) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.GainMonthCardDailyAward;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int BattlePassClaimRewardFieldNumber = 100;
    /// <summary>
    /// Field 100, tag value 802. The low seven bits are 34, giving 162, followed by 6, so the bytes
    /// are (162, 6).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.BattlePassClaimRewardRes BattlePassClaimReward {
      get { return activityCase_ == ActivityOneofCase.BattlePassClaimReward ? (global::Romsg.BattlePassClaimRewardRes) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.BattlePassClaimReward;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int BattlePassMarkUnlockViewedFieldNumber = 101;
    /// <summary>
    /// Field 101, tag value 810, which is written as the two bytes (170, 6).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.BattlePassMarkUnlockViewedRes BattlePassMarkUnlockViewed {
      get { return activityCase_ == ActivityOneofCase.BattlePassMarkUnlockViewed ? (global::Romsg.BattlePassMarkUnlockViewedRes) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.BattlePassMarkUnlockViewed;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int BattlePassBuyLevelFieldNumber = 102;
    /// <summary>
    /// Field 102, tag value 818, which is written as the two bytes (178, 6).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.BattlePassBuyLevelRes BattlePassBuyLevel {
      get { return activityCase_ == ActivityOneofCase.BattlePassBuyLevel ? (global::Romsg.BattlePassBuyLevelRes) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.BattlePassBuyLevel;
      }
    }

    /// <summary>Field number for the "activity" oneof.</summary>
    public const int BattlePassGiftFieldNumber = 112;
    /// <summary>
    /// Field 112, tag value (112 &lt;&lt; 3) | 2 = 898. The low seven bits are 2, giving 130,
    /// followed by 898 &gt;&gt; 7 = 7, so the bytes are (130, 7). It is the highest field number in
    /// this message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.BattlePassGiftRes BattlePassGift {
      get { return activityCase_ == ActivityOneofCase.BattlePassGift ? (global::Romsg.BattlePassGiftRes) activity_ : null; }
      set {
        activity_ = value;
        activityCase_ = value == null ? ActivityOneofCase.None : ActivityOneofCase.BattlePassGift;
      }
    }

    /// <summary>
    /// The single storage slot for whichever oneof member is active. It is typed as object, and
    /// each getter casts it back after checking activityCase_, so the two fields must always be
    /// updated together.
    /// </summary>
    private object activity_;
    /// <summary>Enum of possible cases for the "activity" oneof.</summary>
    public enum ActivityOneofCase {
      /// <summary>
      /// Value of ActivityCase when no member is set. This is the case on construction, after
      /// ClearActivity, and after assigning null to any member.
      /// </summary>
      None = 0,
      /// <summary>
      /// Each case value equals the field number of its member. The size and write code do not
      /// depend on this, but the numbering keeps the enum aligned with the wire tags, for example 4
      /// with tag 34.
      /// </summary>
      GetRewardCommon = 4,
      SeasonEveSelectWish = 5,
      SeasonEvePlayChapter = 6,
      SeasonEveClaimAward = 7,
      SeasonEveGetInfo = 8,
      SeasonEveFindClue = 9,
      FragmentGatherAsk = 16,
      FragmentGatherAskFinished = 17,
      FragmentGatherSend = 18,
      FragmentGatherCraft = 19,
      FragmentGatherProgress = 20,
      PronteraDefenseDonate = 30,
      PronteraDefenseGuildDefense = 31,
      LevelAwardGetReward = 50,
      FunctionPreviewGetReward = 51,
      FillPhaseNodeRes = 60,
      JourneyComplete = 71,
      JourneyReportEnterTime = 72,
      JourneyGetPlayerComplete = 73,
      JourneyReportOpenCompletePanel = 74,
      JourneyDungeonRestart = 75,
      GainMonthCardDailyAward = 90,
      BattlePassClaimReward = 100,
      BattlePassMarkUnlockViewed = 101,
      BattlePassBuyLevel = 102,
      BattlePassGift = 112,
    }
    /// <summary>
    /// Records which member activity_ holds. It starts at None, so a fresh message has no active
    /// member.
    /// </summary>
    private ActivityOneofCase activityCase_ = ActivityOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ActivityOneofCase ActivityCase {
      // Read-only view of the case. It changes only through the member setters and ClearActivity.
      get { return activityCase_; }
    }

    /// <summary>
    /// Resets the oneof to empty. It has the same effect as assigning null to whichever member is
    /// active, and it leaves the three scalars and the unknown fields as they are.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearActivity() {
      // The case and the slot are reset together, so no getter can cast a stale object afterwards.
      activityCase_ = ActivityOneofCase.None;
      activity_ = null;
    }

    /// <summary>
    /// Falls back to the typed overload. The "as" cast yields null for a non-CommonActivityRes
    /// argument, and the typed overload returns false for that.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as CommonActivityRes);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(CommonActivityRes other) {
      // A null argument never equals an instance.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same reference short-circuits to true without comparing any fields.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The scalars are compared first, because they are the cheapest checks and any mismatch ends
      // the comparison at once.
      if (Result != other.Result) return false;
      if (ActivityId != other.ActivityId) return false;
      if (RequestId != other.RequestId) return false;
      // Each oneof member is compared through its getter, which yields null unless that member is
      // active. If the two messages hold different members, at least one of these checks pairs a
      // payload with null and fails. If both are None, every check compares null with null and
      // passes. Matching members defer to the payload type's own Equals.
      if (!object.Equals(GetRewardCommon, other.GetRewardCommon)) return false;
      if (!object.Equals(SeasonEveSelectWish, other.SeasonEveSelectWish)) return false;
      if (!object.Equals(SeasonEvePlayChapter, other.SeasonEvePlayChapter)) return false;
      if (!object.Equals(SeasonEveClaimAward, other.SeasonEveClaimAward)) return false;
      if (!object.Equals(SeasonEveGetInfo, other.SeasonEveGetInfo)) return false;
      if (!object.Equals(SeasonEveFindClue, other.SeasonEveFindClue)) return false;
      if (!object.Equals(FragmentGatherAsk, other.FragmentGatherAsk)) return false;
      if (!object.Equals(FragmentGatherAskFinished, other.FragmentGatherAskFinished)) return false;
      if (!object.Equals(FragmentGatherSend, other.FragmentGatherSend)) return false;
      if (!object.Equals(FragmentGatherCraft, other.FragmentGatherCraft)) return false;
      if (!object.Equals(FragmentGatherProgress, other.FragmentGatherProgress)) return false;
      if (!object.Equals(PronteraDefenseDonate, other.PronteraDefenseDonate)) return false;
      if (!object.Equals(PronteraDefenseGuildDefense, other.PronteraDefenseGuildDefense)) return false;
      if (!object.Equals(LevelAwardGetReward, other.LevelAwardGetReward)) return false;
      if (!object.Equals(FunctionPreviewGetReward, other.FunctionPreviewGetReward)) return false;
      if (!object.Equals(FillPhaseNodeRes, other.FillPhaseNodeRes)) return false;
      if (!object.Equals(JourneyComplete, other.JourneyComplete)) return false;
      if (!object.Equals(JourneyReportEnterTime, other.JourneyReportEnterTime)) return false;
      if (!object.Equals(JourneyGetPlayerComplete, other.JourneyGetPlayerComplete)) return false;
      if (!object.Equals(JourneyReportOpenCompletePanel, other.JourneyReportOpenCompletePanel)) return false;
      if (!object.Equals(JourneyDungeonRestart, other.JourneyDungeonRestart)) return false;
      if (!object.Equals(GainMonthCardDailyAward, other.GainMonthCardDailyAward)) return false;
      if (!object.Equals(BattlePassClaimReward, other.BattlePassClaimReward)) return false;
      if (!object.Equals(BattlePassMarkUnlockViewed, other.BattlePassMarkUnlockViewed)) return false;
      if (!object.Equals(BattlePassBuyLevel, other.BattlePassBuyLevel)) return false;
      if (!object.Equals(BattlePassGift, other.BattlePassGift)) return false;
      // The cases must match as well. Together with the member checks above, this stops a None
      // message from matching any message that has a member set.
      if (ActivityCase != other.ActivityCase) return false;
      // Unknown fields are part of equality, so two messages that differ only in bytes kept from
      // unrecognised tags compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and folds in each present component with XOR. Zero scalars and inactive
      // members are skipped, which matches how they are skipped on the wire. For example, a
      // message with only Result = 5 hashes to 1 ^ 5 = 4 before the case value, which is 0 for
      // None.
      int hash = 1;
      // Fields holding their default of zero contribute nothing, so a message with every field at
      // zero keeps the starting hash of 1.
      if (Result != 0) hash ^= Result.GetHashCode();
      if (ActivityId != 0L) hash ^= ActivityId.GetHashCode();
      if (RequestId != 0L) hash ^= RequestId.GetHashCode();
      // At most one of these conditions holds, because activityCase_ has one value, so exactly one
      // payload hash, or none, is folded in. The getter used here is non-null whenever its case
      // matches.
      if (activityCase_ == ActivityOneofCase.GetRewardCommon) hash ^= GetRewardCommon.GetHashCode();
      if (activityCase_ == ActivityOneofCase.SeasonEveSelectWish) hash ^= SeasonEveSelectWish.GetHashCode();
      if (activityCase_ == ActivityOneofCase.SeasonEvePlayChapter) hash ^= SeasonEvePlayChapter.GetHashCode();
      if (activityCase_ == ActivityOneofCase.SeasonEveClaimAward) hash ^= SeasonEveClaimAward.GetHashCode();
      if (activityCase_ == ActivityOneofCase.SeasonEveGetInfo) hash ^= SeasonEveGetInfo.GetHashCode();
      if (activityCase_ == ActivityOneofCase.SeasonEveFindClue) hash ^= SeasonEveFindClue.GetHashCode();
      if (activityCase_ == ActivityOneofCase.FragmentGatherAsk) hash ^= FragmentGatherAsk.GetHashCode();
      if (activityCase_ == ActivityOneofCase.FragmentGatherAskFinished) hash ^= FragmentGatherAskFinished.GetHashCode();
      if (activityCase_ == ActivityOneofCase.FragmentGatherSend) hash ^= FragmentGatherSend.GetHashCode();
      if (activityCase_ == ActivityOneofCase.FragmentGatherCraft) hash ^= FragmentGatherCraft.GetHashCode();
      if (activityCase_ == ActivityOneofCase.FragmentGatherProgress) hash ^= FragmentGatherProgress.GetHashCode();
      if (activityCase_ == ActivityOneofCase.PronteraDefenseDonate) hash ^= PronteraDefenseDonate.GetHashCode();
      if (activityCase_ == ActivityOneofCase.PronteraDefenseGuildDefense) hash ^= PronteraDefenseGuildDefense.GetHashCode();
      if (activityCase_ == ActivityOneofCase.LevelAwardGetReward) hash ^= LevelAwardGetReward.GetHashCode();
      if (activityCase_ == ActivityOneofCase.FunctionPreviewGetReward) hash ^= FunctionPreviewGetReward.GetHashCode();
      if (activityCase_ == ActivityOneofCase.FillPhaseNodeRes) hash ^= FillPhaseNodeRes.GetHashCode();
      if (activityCase_ == ActivityOneofCase.JourneyComplete) hash ^= JourneyComplete.GetHashCode();
      if (activityCase_ == ActivityOneofCase.JourneyReportEnterTime) hash ^= JourneyReportEnterTime.GetHashCode();
      if (activityCase_ == ActivityOneofCase.JourneyGetPlayerComplete) hash ^= JourneyGetPlayerComplete.GetHashCode();
      if (activityCase_ == ActivityOneofCase.JourneyReportOpenCompletePanel) hash ^= JourneyReportOpenCompletePanel.GetHashCode();
      if (activityCase_ == ActivityOneofCase.JourneyDungeonRestart) hash ^= JourneyDungeonRestart.GetHashCode();
      if (activityCase_ == ActivityOneofCase.GainMonthCardDailyAward) hash ^= GainMonthCardDailyAward.GetHashCode();
      if (activityCase_ == ActivityOneofCase.BattlePassClaimReward) hash ^= BattlePassClaimReward.GetHashCode();
      if (activityCase_ == ActivityOneofCase.BattlePassMarkUnlockViewed) hash ^= BattlePassMarkUnlockViewed.GetHashCode();
      if (activityCase_ == ActivityOneofCase.BattlePassBuyLevel) hash ^= BattlePassBuyLevel.GetHashCode();
      if (activityCase_ == ActivityOneofCase.BattlePassGift) hash ^= BattlePassGift.GetHashCode();
      // Mixing in the case number separates otherwise-equal states that sit under different
      // members, and keeps the hash consistent with Equals, which also compares ActivityCase.
      hash ^= (int) activityCase_;
      // Unknown fields take part in the hash only when some were kept, which matches their role in
      // Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text for logging and for the debugger display. It is not the binary wire
      // form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands this message to the stream's raw-message path, which ends up in InternalWriteTo
      // below. The bytes written must total exactly what CalculateSize reports.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Field 1 uses tag 8, which is (1 << 3) | 0 for a varint. It is written only when the value
      // is non-zero, so a default Result adds no bytes at all.
      if (Result != 0) {
        output.WriteRawTag(8);
        output.WriteInt32(Result);
      }
      // Field 2 uses varint tag 16, which is (2 << 3) | 0.
      if (ActivityId != 0L) {
        output.WriteRawTag(16);
        output.WriteInt64(ActivityId);
      }
      if (RequestId != 0L) {
        output.WriteRawTag(24);
        output.WriteInt64(RequestId);
      }
      // At most one of these oneof branches runs, chosen by activityCase_. Each one writes the tag
      // and then the payload as a length-prefixed message. If the case is None, none of these
      // branches run.
      if (activityCase_ == ActivityOneofCase.GetRewardCommon) {
        output.WriteRawTag(34);
        output.WriteMessage(GetRewardCommon);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEveSelectWish) {
        output.WriteRawTag(42);
        output.WriteMessage(SeasonEveSelectWish);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEvePlayChapter) {
        output.WriteRawTag(50);
        output.WriteMessage(SeasonEvePlayChapter);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEveClaimAward) {
        output.WriteRawTag(58);
        output.WriteMessage(SeasonEveClaimAward);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEveGetInfo) {
        output.WriteRawTag(66);
        output.WriteMessage(SeasonEveGetInfo);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEveFindClue) {
        output.WriteRawTag(74);
        output.WriteMessage(SeasonEveFindClue);
      }
      // From field 16 on, WriteRawTag takes the tag as two pre-split varint bytes, not a single
      // value. The reader sees them as the decoded tag 130, so the write bytes and the read switch
      // cases look different but encode the same tag.
      if (activityCase_ == ActivityOneofCase.FragmentGatherAsk) {
        output.WriteRawTag(130, 1);
        output.WriteMessage(FragmentGatherAsk);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherAskFinished) {
        output.WriteRawTag(138, 1);
        output.WriteMessage(FragmentGatherAskFinished);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherSend) {
        output.WriteRawTag(146, 1);
        output.WriteMessage(FragmentGatherSend);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherCraft) {
        output.WriteRawTag(154, 1);
        output.WriteMessage(FragmentGatherCraft);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherProgress) {
        output.WriteRawTag(162, 1);
        output.WriteMessage(FragmentGatherProgress);
      }
      if (activityCase_ == ActivityOneofCase.PronteraDefenseDonate) {
        output.WriteRawTag(242, 1);
        output.WriteMessage(PronteraDefenseDonate);
      }
      if (activityCase_ == ActivityOneofCase.PronteraDefenseGuildDefense) {
        output.WriteRawTag(250, 1);
        output.WriteMessage(PronteraDefenseGuildDefense);
      }
      // Field 50 is written as (146, 3), which the reader decodes to tag 402. Any change to a
      // field number must update this byte pair, the read case value and the 1-or-2 byte tag cost
      // in CalculateSize together.
      if (activityCase_ == ActivityOneofCase.LevelAwardGetReward) {
        output.WriteRawTag(146, 3);
        output.WriteMessage(LevelAwardGetReward);
      }
      if (activityCase_ == ActivityOneofCase.FunctionPreviewGetReward) {
        output.WriteRawTag(154, 3);
        output.WriteMessage(FunctionPreviewGetReward);
      }
      if (activityCase_ == ActivityOneofCase.FillPhaseNodeRes) {
        output.WriteRawTag(226, 3);
        output.WriteMessage(FillPhaseNodeRes);
      }
      if (activityCase_ == ActivityOneofCase.JourneyComplete) {
        output.WriteRawTag(186, 4);
        output.WriteMessage(JourneyComplete);
      }
      if (activityCase_ == ActivityOneofCase.JourneyReportEnterTime) {
        output.WriteRawTag(194, 4);
        output.WriteMessage(JourneyReportEnterTime);
      }
      if (activityCase_ == ActivityOneofCase.JourneyGetPlayerComplete) {
        output.WriteRawTag(202, 4);
        output.WriteMessage(JourneyGetPlayerComplete);
      }
      if (activityCase_ == ActivityOneofCase.JourneyReportOpenCompletePanel) {
        output.WriteRawTag(210, 4);
        output.WriteMessage(JourneyReportOpenCompletePanel);
      }
      if (activityCase_ == ActivityOneofCase.JourneyDungeonRestart) {
        output.WriteRawTag(218, 4);
        output.WriteMessage(JourneyDungeonRestart);
      }
      if (activityCase_ == ActivityOneofCase.GainMonthCardDailyAward) {
        output.WriteRawTag(210, 5);
        output.WriteMessage(GainMonthCardDailyAward);
      }
      if (activityCase_ == ActivityOneofCase.BattlePassClaimReward) {
        output.WriteRawTag(162, 6);
        output.WriteMessage(BattlePassClaimReward);
      }
      if (activityCase_ == ActivityOneofCase.BattlePassMarkUnlockViewed) {
        output.WriteRawTag(170, 6);
        output.WriteMessage(BattlePassMarkUnlockViewed);
      }
      if (activityCase_ == ActivityOneofCase.BattlePassBuyLevel) {
        output.WriteRawTag(178, 6);
        output.WriteMessage(BattlePassBuyLevel);
      }
      if (activityCase_ == ActivityOneofCase.BattlePassGift) {
        // Field 112, the highest field number here, is written as (130, 7), which decodes to 898.
        output.WriteRawTag(130, 7);
        output.WriteMessage(BattlePassGift);
      }
      // Unrecognised fields that were kept are written last, after all known fields, regardless of
      // where they appeared in the input.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo branch for branch. Each term is the tag length plus the encoded
      // value length, so any change to one method must be matched in the other or the stream write
      // will not match the reported size.
      int size = 0;
      if (Result != 0) {
        // The 1 is the one-byte tag 8. For example, Result = 300 costs 1 + 2 = 3 bytes, and Result
        // = -1 costs 1 + 10 = 11 bytes because negative int32 values are sign-extended to ten
        // varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Result);
      }
      if (ActivityId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ActivityId);
      }
      if (RequestId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(RequestId);
      }
      if (activityCase_ == ActivityOneofCase.GetRewardCommon) {
        // ComputeMessageSize covers the payload's length prefix and body. The leading 1 is the
        // one-byte tag for fields 4 to 9.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetRewardCommon);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEveSelectWish) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SeasonEveSelectWish);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEvePlayChapter) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SeasonEvePlayChapter);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEveClaimAward) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SeasonEveClaimAward);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEveGetInfo) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SeasonEveGetInfo);
      }
      if (activityCase_ == ActivityOneofCase.SeasonEveFindClue) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SeasonEveFindClue);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherAsk) {
        // The tag cost becomes 2 from field 16 onward, matching the two raw tag bytes written for
        // these fields, such as (130, 1). Fields up to 2047 would still need only two bytes, and
        // 112 is the largest field number used here.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FragmentGatherAsk);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherAskFinished) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FragmentGatherAskFinished);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherSend) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FragmentGatherSend);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherCraft) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FragmentGatherCraft);
      }
      if (activityCase_ == ActivityOneofCase.FragmentGatherProgress) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FragmentGatherProgress);
      }
      if (activityCase_ == ActivityOneofCase.PronteraDefenseDonate) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PronteraDefenseDonate);
      }
      if (activityCase_ == ActivityOneofCase.PronteraDefenseGuildDefense) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(PronteraDefenseGuildDefense);
      }
      if (activityCase_ == ActivityOneofCase.LevelAwardGetReward) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LevelAwardGetReward);
      }
      if (activityCase_ == ActivityOneofCase.FunctionPreviewGetReward) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FunctionPreviewGetReward);
      }
      if (activityCase_ == ActivityOneofCase.FillPhaseNodeRes) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(FillPhaseNodeRes);
      }
      if (activityCase_ == ActivityOneofCase.JourneyComplete) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(JourneyComplete);
      }
      if (activityCase_ == ActivityOneofCase.JourneyReportEnterTime) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(JourneyReportEnterTime);
      }
      if (activityCase_ == ActivityOneofCase.JourneyGetPlayerComplete) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(JourneyGetPlayerComplete);
      }
      if (activityCase_ == ActivityOneofCase.JourneyReportOpenCompletePanel) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(JourneyReportOpenCompletePanel);
      }
      if (activityCase_ == ActivityOneofCase.JourneyDungeonRestart) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(JourneyDungeonRestart);
      }
      if (activityCase_ == ActivityOneofCase.GainMonthCardDailyAward) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(GainMonthCardDailyAward);
      }
      if (activityCase_ == ActivityOneofCase.BattlePassClaimReward) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BattlePassClaimReward);
      }
      if (activityCase_ == ActivityOneofCase.BattlePassMarkUnlockViewed) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BattlePassMarkUnlockViewed);
      }
      if (activityCase_ == ActivityOneofCase.BattlePassBuyLevel) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BattlePassBuyLevel);
      }
      if (activityCase_ == ActivityOneofCase.BattlePassGift) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(BattlePassGift);
      }
      // Adds the exact bytes that InternalWriteTo will write back for kept unknown fields.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(CommonActivityRes other) {
      // Merging from null is a no-op and does not throw.
      if (other == null) {
        return;
      }
      // Non-zero scalars overwrite the current ones, and zero ones leave them unchanged. A merge
      // therefore cannot reset a field to zero. If this message has Result = 3 and the other has
      // Result = 0, Result stays 3.
      if (other.Result != 0) {
        Result = other.Result;
      }
      if (other.ActivityId != 0L) {
        ActivityId = other.ActivityId;
      }
      if (other.RequestId != 0L) {
        RequestId = other.RequestId;
      }
      // Only the other message's active member is merged. If the other's case is None, the oneof
      // here is left unchanged.
      switch (other.ActivityCase) {
        case ActivityOneofCase.GetRewardCommon:
          // If this message holds a different member, or none, the getter returns null, so a fresh
          // empty payload is created and assigned, which also switches the case. For example, with
          // JourneyComplete active here and BattlePassGift in the other, the JourneyComplete
          // payload is dropped and a new BattlePassGiftRes takes its place. If the same member is
          // already active, its payload is merged into in place.
          if (GetRewardCommon == null) {
            GetRewardCommon = new global::Romsg.NewActivityGetRewardCommonResp();
          }
          GetRewardCommon.MergeFrom(other.GetRewardCommon);
          break;
        case ActivityOneofCase.SeasonEveSelectWish:
          if (SeasonEveSelectWish == null) {
            SeasonEveSelectWish = new global::Romsg.SeasonEveSelectWishResp();
          }
          SeasonEveSelectWish.MergeFrom(other.SeasonEveSelectWish);
          break;
        case ActivityOneofCase.SeasonEvePlayChapter:
          if (SeasonEvePlayChapter == null) {
            SeasonEvePlayChapter = new global::Romsg.SeasonEvePlayChapterResp();
          }
          SeasonEvePlayChapter.MergeFrom(other.SeasonEvePlayChapter);
          break;
        case ActivityOneofCase.SeasonEveClaimAward:
          if (SeasonEveClaimAward == null) {
            SeasonEveClaimAward = new global::Romsg.SeasonEveClaimAwardResp();
          }
          SeasonEveClaimAward.MergeFrom(other.SeasonEveClaimAward);
          break;
        case ActivityOneofCase.SeasonEveGetInfo:
          if (SeasonEveGetInfo == null) {
            SeasonEveGetInfo = new global::Romsg.SeasonEveGetGlobalInfoResp();
          }
          SeasonEveGetInfo.MergeFrom(other.SeasonEveGetInfo);
          break;
        case ActivityOneofCase.SeasonEveFindClue:
          if (SeasonEveFindClue == null) {
            SeasonEveFindClue = new global::Romsg.SeasonEveFindClueResp();
          }
          SeasonEveFindClue.MergeFrom(other.SeasonEveFindClue);
          break;
        case ActivityOneofCase.FragmentGatherAsk:
          if (FragmentGatherAsk == null) {
            FragmentGatherAsk = new global::Romsg.NewActivityFragmentGatherAskResp();
          }
          FragmentGatherAsk.MergeFrom(other.FragmentGatherAsk);
          break;
        case ActivityOneofCase.FragmentGatherAskFinished:
          if (FragmentGatherAskFinished == null) {
            FragmentGatherAskFinished = new global::Romsg.NewActivityFragmentGatherAskFinishedResp();
          }
          FragmentGatherAskFinished.MergeFrom(other.FragmentGatherAskFinished);
          break;
        case ActivityOneofCase.FragmentGatherSend:
          if (FragmentGatherSend == null) {
            FragmentGatherSend = new global::Romsg.NewActivityFragmentGatherSendResp();
          }
          FragmentGatherSend.MergeFrom(other.FragmentGatherSend);
          break;
        case ActivityOneofCase.FragmentGatherCraft:
          if (FragmentGatherCraft == null) {
            FragmentGatherCraft = new global::Romsg.NewActivityFragmentGatherCraftResp();
          }
          FragmentGatherCraft.MergeFrom(other.FragmentGatherCraft);
          break;
        case ActivityOneofCase.FragmentGatherProgress:
          if (FragmentGatherProgress == null) {
            FragmentGatherProgress = new global::Romsg.NewActivityFragmentGatherProgressResp();
          }
          FragmentGatherProgress.MergeFrom(other.FragmentGatherProgress);
          break;
        case ActivityOneofCase.PronteraDefenseDonate:
          if (PronteraDefenseDonate == null) {
            PronteraDefenseDonate = new global::Romsg.PronteraDefenseDonateResp();
          }
          PronteraDefenseDonate.MergeFrom(other.PronteraDefenseDonate);
          break;
        case ActivityOneofCase.PronteraDefenseGuildDefense:
          if (PronteraDefenseGuildDefense == null) {
            PronteraDefenseGuildDefense = new global::Romsg.PronteraDefenseGuildDefenseResp();
          }
          PronteraDefenseGuildDefense.MergeFrom(other.PronteraDefenseGuildDefense);
          break;
        case ActivityOneofCase.LevelAwardGetReward:
          if (LevelAwardGetReward == null) {
            LevelAwardGetReward = new global::Romsg.GetThreeDayLevelAwardRsp();
          }
          LevelAwardGetReward.MergeFrom(other.LevelAwardGetReward);
          break;
        case ActivityOneofCase.FunctionPreviewGetReward:
          if (FunctionPreviewGetReward == null) {
            FunctionPreviewGetReward = new global::Romsg.GetThreeDayFunctionPreviewAwardRsp();
          }
          FunctionPreviewGetReward.MergeFrom(other.FunctionPreviewGetReward);
          break;
        case ActivityOneofCase.FillPhaseNodeRes:
          if (FillPhaseNodeRes == null) {
            FillPhaseNodeRes = new global::Romsg.WorldExplorationFillPhaseNodeRes();
          }
          FillPhaseNodeRes.MergeFrom(other.FillPhaseNodeRes);
          break;
        case ActivityOneofCase.JourneyComplete:
          if (JourneyComplete == null) {
            JourneyComplete = new global::Romsg.JourneyCompleteResp();
          }
          JourneyComplete.MergeFrom(other.JourneyComplete);
          break;
        case ActivityOneofCase.JourneyReportEnterTime:
          if (JourneyReportEnterTime == null) {
            JourneyReportEnterTime = new global::Romsg.JourneyReportEnterTimeResp();
          }
          JourneyReportEnterTime.MergeFrom(other.JourneyReportEnterTime);
          break;
        case ActivityOneofCase.JourneyGetPlayerComplete:
          if (JourneyGetPlayerComplete == null) {
            JourneyGetPlayerComplete = new global::Romsg.JourneyGetPlayerCompleteResp();
          }
          JourneyGetPlayerComplete.MergeFrom(other.JourneyGetPlayerComplete);
          break;
        case ActivityOneofCase.JourneyReportOpenCompletePanel:
          if (JourneyReportOpenCompletePanel == null) {
            JourneyReportOpenCompletePanel = new global::Romsg.JourneyReportOpenCompletePanelResp();
          }
          JourneyReportOpenCompletePanel.MergeFrom(other.JourneyReportOpenCompletePanel);
          break;
        case ActivityOneofCase.JourneyDungeonRestart:
          if (JourneyDungeonRestart == null) {
            JourneyDungeonRestart = new global::Romsg.JourneyDungeonRestartResp();
          }
          JourneyDungeonRestart.MergeFrom(other.JourneyDungeonRestart);
          break;
        case ActivityOneofCase.GainMonthCardDailyAward:
          if (GainMonthCardDailyAward == null) {
            GainMonthCardDailyAward = new global::Romsg.GainMonthCardDailyAwardResp();
          }
          GainMonthCardDailyAward.MergeFrom(other.GainMonthCardDailyAward);
          break;
        case ActivityOneofCase.BattlePassClaimReward:
          if (BattlePassClaimReward == null) {
            BattlePassClaimReward = new global::Romsg.BattlePassClaimRewardRes();
          }
          BattlePassClaimReward.MergeFrom(other.BattlePassClaimReward);
          break;
        case ActivityOneofCase.BattlePassMarkUnlockViewed:
          if (BattlePassMarkUnlockViewed == null) {
            BattlePassMarkUnlockViewed = new global::Romsg.BattlePassMarkUnlockViewedRes();
          }
          BattlePassMarkUnlockViewed.MergeFrom(other.BattlePassMarkUnlockViewed);
          break;
        case ActivityOneofCase.BattlePassBuyLevel:
          if (BattlePassBuyLevel == null) {
            BattlePassBuyLevel = new global::Romsg.BattlePassBuyLevelRes();
          }
          BattlePassBuyLevel.MergeFrom(other.BattlePassBuyLevel);
          break;
        case ActivityOneofCase.BattlePassGift:
          if (BattlePassGift == null) {
            BattlePassGift = new global::Romsg.BattlePassGiftRes();
          }
          BattlePassGift.MergeFrom(other.BattlePassGift);
          break;
      }

      // Unknown fields from both messages are combined, not replaced. The result is assigned back
      // because the current set may be null before the merge.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads from the stream through the raw-message path, which calls InternalMergeFrom below.
      // Existing field values are merged into, not reset first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until ReadTag returns 0, which signals the end of the current input. Each tag
      // value combines the field number and wire type as (field << 3) | wireType.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Reading stops here and keeps every field already
      // read.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // The case values are full decoded tags, so both the field number and the wire type must
      // match. A known field number sent with a different wire type, such as tag 10 for field 1,
      // is not treated as Result and goes to the default branch.
      switch (tag) {
          default:
            // Any tag not listed is stored in the unknown field set, not discarded. This is what
            // lets InternalWriteTo and CalculateSize reproduce those bytes later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 8 is field 1 as a varint. A repeated occurrence overwrites the earlier value, so
          // the last one in the input wins.
          case 8: {
            Result = input.ReadInt32();
            break;
          }
          case 16: {
            ActivityId = input.ReadInt64();
            break;
          }
          case 24: {
            RequestId = input.ReadInt64();
            break;
          }
          // Tag 34 is field 4 as a length-delimited message. The payload is read into a fresh
          // instance, which is then assigned through the setter so the case switches to
          // GetRewardCommon. Every oneof case below follows this pattern with its own tag and
          // type.
          case 34: {
            global::Romsg.NewActivityGetRewardCommonResp subBuilder = new global::Romsg.NewActivityGetRewardCommonResp();
            // If the same member is already active, from earlier input or a previous merge, its
            // contents are copied into the new instance first, so that repeated occurrences of one
            // member merge together. A different active member is simply replaced.
            if (activityCase_ == ActivityOneofCase.GetRewardCommon) {
              subBuilder.MergeFrom(GetRewardCommon);
            }
            // Reads the length prefix and parses exactly that many bytes into the new instance.
            input.ReadMessage(subBuilder);
            // Assigning through the property sets both activity_ and activityCase_. If two
            // different members appear in the input, whichever comes last is the one kept.
            GetRewardCommon = subBuilder;
            break;
          }
          case 42: {
            global::Romsg.SeasonEveSelectWishResp subBuilder = new global::Romsg.SeasonEveSelectWishResp();
            if (activityCase_ == ActivityOneofCase.SeasonEveSelectWish) {
              subBuilder.MergeFrom(SeasonEveSelectWish);
            }
            input.ReadMessage(subBuilder);
            SeasonEveSelectWish = subBuilder;
            break;
          }
          case 50: {
            global::Romsg.SeasonEvePlayChapterResp subBuilder = new global::Romsg.SeasonEvePlayChapterResp();
            if (activityCase_ == ActivityOneofCase.SeasonEvePlayChapter) {
              subBuilder.MergeFrom(SeasonEvePlayChapter);
            }
            input.ReadMessage(subBuilder);
            SeasonEvePlayChapter = subBuilder;
            break;
          }
          case 58: {
            global::Romsg.SeasonEveClaimAwardResp subBuilder = new global::Romsg.SeasonEveClaimAwardResp();
            if (activityCase_ == ActivityOneofCase.SeasonEveClaimAward) {
              subBuilder.MergeFrom(SeasonEveClaimAward);
            }
            input.ReadMessage(subBuilder);
            SeasonEveClaimAward = subBuilder;
            break;
          }
          case 66: {
            global::Romsg.SeasonEveGetGlobalInfoResp subBuilder = new global::Romsg.SeasonEveGetGlobalInfoResp();
            if (activityCase_ == ActivityOneofCase.SeasonEveGetInfo) {
              subBuilder.MergeFrom(SeasonEveGetInfo);
            }
            input.ReadMessage(subBuilder);
            SeasonEveGetInfo = subBuilder;
            break;
          }
          case 74: {
            global::Romsg.SeasonEveFindClueResp subBuilder = new global::Romsg.SeasonEveFindClueResp();
            if (activityCase_ == ActivityOneofCase.SeasonEveFindClue) {
              subBuilder.MergeFrom(SeasonEveFindClue);
            }
            input.ReadMessage(subBuilder);
            SeasonEveFindClue = subBuilder;
            break;
          }
          // Tag 130 is field 16, the first two-byte tag, which arrives on the wire as the bytes
          // (130, 1). ReadTag has already combined those bytes into this value.
          case 130: {
            global::Romsg.NewActivityFragmentGatherAskResp subBuilder = new global::Romsg.NewActivityFragmentGatherAskResp();
            if (activityCase_ == ActivityOneofCase.FragmentGatherAsk) {
              subBuilder.MergeFrom(FragmentGatherAsk);
            }
            input.ReadMessage(subBuilder);
            FragmentGatherAsk = subBuilder;
            break;
          }
          case 138: {
            global::Romsg.NewActivityFragmentGatherAskFinishedResp subBuilder = new global::Romsg.NewActivityFragmentGatherAskFinishedResp();
            if (activityCase_ == ActivityOneofCase.FragmentGatherAskFinished) {
              subBuilder.MergeFrom(FragmentGatherAskFinished);
            }
            input.ReadMessage(subBuilder);
            FragmentGatherAskFinished = subBuilder;
            break;
          }
          case 146: {
            global::Romsg.NewActivityFragmentGatherSendResp subBuilder = new global::Romsg.NewActivityFragmentGatherSendResp();
            if (activityCase_ == ActivityOneofCase.FragmentGatherSend) {
              subBuilder.MergeFrom(FragmentGatherSend);
            }
            input.ReadMessage(subBuilder);
            FragmentGatherSend = subBuilder;
            break;
          }
          case 154: {
            global::Romsg.NewActivityFragmentGatherCraftResp subBuilder = new global::Romsg.NewActivityFragmentGatherCraftResp();
            if (activityCase_ == ActivityOneofCase.FragmentGatherCraft) {
              subBuilder.MergeFrom(FragmentGatherCraft);
            }
            input.ReadMessage(subBuilder);
            FragmentGatherCraft = subBuilder;
            break;
          }
          case 162: {
            global::Romsg.NewActivityFragmentGatherProgressResp subBuilder = new global::Romsg.NewActivityFragmentGatherProgressResp();
            if (activityCase_ == ActivityOneofCase.FragmentGatherProgress) {
              subBuilder.MergeFrom(FragmentGatherProgress);
            }
            input.ReadMessage(subBuilder);
            FragmentGatherProgress = subBuilder;
            break;
          }
          case 242: {
            global::Romsg.PronteraDefenseDonateResp subBuilder = new global::Romsg.PronteraDefenseDonateResp();
            if (activityCase_ == ActivityOneofCase.PronteraDefenseDonate) {
              subBuilder.MergeFrom(PronteraDefenseDonate);
            }
            input.ReadMessage(subBuilder);
            PronteraDefenseDonate = subBuilder;
            break;
          }
          case 250: {
            global::Romsg.PronteraDefenseGuildDefenseResp subBuilder = new global::Romsg.PronteraDefenseGuildDefenseResp();
            if (activityCase_ == ActivityOneofCase.PronteraDefenseGuildDefense) {
              subBuilder.MergeFrom(PronteraDefenseGuildDefense);
            }
            input.ReadMessage(subBuilder);
            PronteraDefenseGuildDefense = subBuilder;
            break;
          }
          // Tag 402 is field 50. It is written as (146, 3) and decoded here as 146 - 128 + 3 * 128
          // = 402.
          case 402: {
            global::Romsg.GetThreeDayLevelAwardRsp subBuilder = new global::Romsg.GetThreeDayLevelAwardRsp();
            if (activityCase_ == ActivityOneofCase.LevelAwardGetReward) {
              subBuilder.MergeFrom(LevelAwardGetReward);
            }
            input.ReadMessage(subBuilder);
            LevelAwardGetReward = subBuilder;
            break;
          }
          case 410: {
            global::Romsg.GetThreeDayFunctionPreviewAwardRsp subBuilder = new global::Romsg.GetThreeDayFunctionPreviewAwardRsp();
            if (activityCase_ == ActivityOneofCase.FunctionPreviewGetReward) {
              subBuilder.MergeFrom(FunctionPreviewGetReward);
            }
            input.ReadMessage(subBuilder);
            FunctionPreviewGetReward = subBuilder;
            break;
          }
          case 482: {
            global::Romsg.WorldExplorationFillPhaseNodeRes subBuilder = new global::Romsg.WorldExplorationFillPhaseNodeRes();
            if (activityCase_ == ActivityOneofCase.FillPhaseNodeRes) {
              subBuilder.MergeFrom(FillPhaseNodeRes);
            }
            input.ReadMessage(subBuilder);
            FillPhaseNodeRes = subBuilder;
            break;
          }
          case 570: {
            global::Romsg.JourneyCompleteResp subBuilder = new global::Romsg.JourneyCompleteResp();
            if (activityCase_ == ActivityOneofCase.JourneyComplete) {
              subBuilder.MergeFrom(JourneyComplete);
            }
            input.ReadMessage(subBuilder);
            JourneyComplete = subBuilder;
            break;
          }
          case 578: {
            global::Romsg.JourneyReportEnterTimeResp subBuilder = new global::Romsg.JourneyReportEnterTimeResp();
            if (activityCase_ == ActivityOneofCase.JourneyReportEnterTime) {
              subBuilder.MergeFrom(JourneyReportEnterTime);
            }
            input.ReadMessage(subBuilder);
            JourneyReportEnterTime = subBuilder;
            break;
          }
          case 586: {
            global::Romsg.JourneyGetPlayerCompleteResp subBuilder = new global::Romsg.JourneyGetPlayerCompleteResp();
            if (activityCase_ == ActivityOneofCase.JourneyGetPlayerComplete) {
              subBuilder.MergeFrom(JourneyGetPlayerComplete);
            }
            input.ReadMessage(subBuilder);
            JourneyGetPlayerComplete = subBuilder;
            break;
          }
          case 594: {
            global::Romsg.JourneyReportOpenCompletePanelResp subBuilder = new global::Romsg.JourneyReportOpenCompletePanelResp();
            if (activityCase_ == ActivityOneofCase.JourneyReportOpenCompletePanel) {
              subBuilder.MergeFrom(JourneyReportOpenCompletePanel);
            }
            input.ReadMessage(subBuilder);
            JourneyReportOpenCompletePanel = subBuilder;
            break;
          }
          case 602: {
            global::Romsg.JourneyDungeonRestartResp subBuilder = new global::Romsg.JourneyDungeonRestartResp();
            if (activityCase_ == ActivityOneofCase.JourneyDungeonRestart) {
              subBuilder.MergeFrom(JourneyDungeonRestart);
            }
            input.ReadMessage(subBuilder);
            JourneyDungeonRestart = subBuilder;
            break;
          }
          case 722: {
            global::Romsg.GainMonthCardDailyAwardResp subBuilder = new global::Romsg.GainMonthCardDailyAwardResp();
            if (activityCase_ == ActivityOneofCase.GainMonthCardDailyAward) {
              subBuilder.MergeFrom(GainMonthCardDailyAward);
            }
            input.ReadMessage(subBuilder);
            GainMonthCardDailyAward = subBuilder;
            break;
          }
          case 802: {
            global::Romsg.BattlePassClaimRewardRes subBuilder = new global::Romsg.BattlePassClaimRewardRes();
            if (activityCase_ == ActivityOneofCase.BattlePassClaimReward) {
              subBuilder.MergeFrom(BattlePassClaimReward);
            }
            input.ReadMessage(subBuilder);
            BattlePassClaimReward = subBuilder;
            break;
          }
          case 810: {
            global::Romsg.BattlePassMarkUnlockViewedRes subBuilder = new global::Romsg.BattlePassMarkUnlockViewedRes();
            if (activityCase_ == ActivityOneofCase.BattlePassMarkUnlockViewed) {
              subBuilder.MergeFrom(BattlePassMarkUnlockViewed);
            }
            input.ReadMessage(subBuilder);
            BattlePassMarkUnlockViewed = subBuilder;
            break;
          }
          case 818: {
            global::Romsg.BattlePassBuyLevelRes subBuilder = new global::Romsg.BattlePassBuyLevelRes();
            if (activityCase_ == ActivityOneofCase.BattlePassBuyLevel) {
              subBuilder.MergeFrom(BattlePassBuyLevel);
            }
            input.ReadMessage(subBuilder);
            BattlePassBuyLevel = subBuilder;
            break;
          }
          // Tag 898 is field 112, the highest field number in this message, written as (130, 7).
          // It is the last known case, and higher tags fall to the default branch as unknown
          // fields.
          case 898: {
            global::Romsg.BattlePassGiftRes subBuilder = new global::Romsg.BattlePassGiftRes();
            if (activityCase_ == ActivityOneofCase.BattlePassGift) {
              subBuilder.MergeFrom(BattlePassGift);
            }
            input.ReadMessage(subBuilder);
            BattlePassGift = subBuilder;
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
