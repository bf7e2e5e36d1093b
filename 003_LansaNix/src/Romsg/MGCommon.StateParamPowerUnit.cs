#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

    /// <summary>
    /// 状态参数
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class StateParam : pb::IMessage<StateParam>
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        , pb::IBufferMessage
    #endif
    {
      private static readonly pb::MessageParser<StateParam> _parser = new pb::MessageParser<StateParam>(() => new StateParam());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pb::MessageParser<StateParam> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[114]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public StateParam() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public StateParam(StateParam other) : this() {
        switch (other.ParamCase) {
          case ParamOneofCase.EmojiPlay:
            EmojiPlay = other.EmojiPlay.Clone();
            break;
        }

        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public StateParam Clone() {
        return new StateParam(this);
      }

      /// <summary>Field number for the "emoji_play" field.</summary>
      public const int EmojiPlayFieldNumber = 1;
      /// <summary>
      /// 表情触发参数
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public global::Romsg.StateParamEmojiPlay EmojiPlay {
        get { return paramCase_ == ParamOneofCase.EmojiPlay ? (global::Romsg.StateParamEmojiPlay) param_ : null; }
        set {
          param_ = value;
          paramCase_ = value == null ? ParamOneofCase.None : ParamOneofCase.EmojiPlay;
        }
      }

      private object param_;
      /// <summary>Enum of possible cases for the "param" oneof.</summary>
      public enum ParamOneofCase {
        None = 0,
        EmojiPlay = 1,
      }
      private ParamOneofCase paramCase_ = ParamOneofCase.None;
      /// <summary>Gets which field of the "param" oneof is set.</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public ParamOneofCase ParamCase {
        get { return paramCase_; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public void ClearParam() {
        paramCase_ = ParamOneofCase.None;
        param_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override bool Equals(object other) {
        return Equals(other as StateParam);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public bool Equals(StateParam other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (!object.Equals(EmojiPlay, other.EmojiPlay)) return false;
        if (ParamCase != other.ParamCase) return false;
        return object.Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override int GetHashCode() {
        int hash = 1;
        if (paramCase_ == ParamOneofCase.EmojiPlay) hash ^= EmojiPlay.GetHashCode();
        hash ^= (int) paramCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public void WriteTo(pb::CodedOutputStream output) {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        output.WriteRawMessage(this);
      #else
        if (paramCase_ == ParamOneofCase.EmojiPlay) {
          output.WriteRawTag(10);
          output.WriteMessage(EmojiPlay);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(output);
        }
      #endif
      }

      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (paramCase_ == ParamOneofCase.EmojiPlay) {
          output.WriteRawTag(10);
          output.WriteMessage(EmojiPlay);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }
      #endif

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public int CalculateSize() {
        int size = 0;
        if (paramCase_ == ParamOneofCase.EmojiPlay) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(EmojiPlay);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(StateParam other) {
        if (other == null) {
          return;
        }
        switch (other.ParamCase) {
          case ParamOneofCase.EmojiPlay:
            if (EmojiPlay == null) {
              EmojiPlay = new global::Romsg.StateParamEmojiPlay();
            }
            EmojiPlay.MergeFrom(other.EmojiPlay);
            break;
        }

        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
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
              global::Romsg.StateParamEmojiPlay subBuilder = new global::Romsg.StateParamEmojiPlay();
              if (paramCase_ == ParamOneofCase.EmojiPlay) {
                subBuilder.MergeFrom(EmojiPlay);
              }
              input.ReadMessage(subBuilder);
              EmojiPlay = subBuilder;
              break;
            }
          }
        }
      #endif
      }

      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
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
              global::Romsg.StateParamEmojiPlay subBuilder = new global::Romsg.StateParamEmojiPlay();
              if (paramCase_ == ParamOneofCase.EmojiPlay) {
                subBuilder.MergeFrom(EmojiPlay);
              }
              input.ReadMessage(subBuilder);
              EmojiPlay = subBuilder;
              break;
            }
          }
        }
      }
      #endif

    }

    /// <summary>
    /// 状态-表情触发参数
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class StateParamEmojiPlay : pb::IMessage<StateParamEmojiPlay>
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        , pb::IBufferMessage
    #endif
    {
      private static readonly pb::MessageParser<StateParamEmojiPlay> _parser = new pb::MessageParser<StateParamEmojiPlay>(() => new StateParamEmojiPlay());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pb::MessageParser<StateParamEmojiPlay> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[115]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public StateParamEmojiPlay() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public StateParamEmojiPlay(StateParamEmojiPlay other) : this() {
        targetPlayerIds_ = other.targetPlayerIds_.Clone();
        emojiId_ = other.emojiId_;
        pos_ = other.pos_ != null ? other.pos_.Clone() : null;
        isReady_ = other.isReady_;
        playIndex_ = other.playIndex_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public StateParamEmojiPlay Clone() {
        return new StateParamEmojiPlay(this);
      }

      /// <summary>Field number for the "target_player_ids" field.</summary>
      public const int TargetPlayerIdsFieldNumber = 1;
      private static readonly pb::FieldCodec<long> _repeated_targetPlayerIds_codec
          = pb::FieldCodec.ForInt64(10);
      private readonly pbc::RepeatedField<long> targetPlayerIds_ = new pbc::RepeatedField<long>();
      /// <summary>
      /// 触发目标玩家id
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public pbc::RepeatedField<long> TargetPlayerIds {
        get { return targetPlayerIds_; }
      }

      /// <summary>Field number for the "emoji_id" field.</summary>
      public const int EmojiIdFieldNumber = 2;
      private int emojiId_;
      /// <summary>
      /// 表情id
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public int EmojiId {
        get { return emojiId_; }
        set {
          emojiId_ = value;
        }
      }

      /// <summary>Field number for the "pos" field.</summary>
      public const int PosFieldNumber = 3;
      private global::Romsg.Vec3 pos_;
      /// <summary>
      /// 坐标
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public global::Romsg.Vec3 Pos {
        get { return pos_; }
        set {
          pos_ = value;
        }
      }

      /// <summary>Field number for the "is_ready" field.</summary>
      public const int IsReadyFieldNumber = 4;
      private bool isReady_;
      /// <summary>
      /// 是否准备好
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public bool IsReady {
        get { return isReady_; }
        set {
          isReady_ = value;
        }
      }

      /// <summary>Field number for the "play_index" field.</summary>
      public const int PlayIndexFieldNumber = 5;
      private int playIndex_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public int PlayIndex {
        get { return playIndex_; }
        set {
          playIndex_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override bool Equals(object other) {
        return Equals(other as StateParamEmojiPlay);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public bool Equals(StateParamEmojiPlay other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if(!targetPlayerIds_.Equals(other.targetPlayerIds_)) return false;
        if (EmojiId != other.EmojiId) return false;
        if (!object.Equals(Pos, other.Pos)) return false;
        if (IsReady != other.IsReady) return false;
        if (PlayIndex != other.PlayIndex) return false;
        return object.Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override int GetHashCode() {
        int hash = 1;
        hash ^= targetPlayerIds_.GetHashCode();
        if (EmojiId != 0) hash ^= EmojiId.GetHashCode();
        if (pos_ != null) hash ^= Pos.GetHashCode();
        if (IsReady != false) hash ^= IsReady.GetHashCode();
        if (PlayIndex != 0) hash ^= PlayIndex.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public void WriteTo(pb::CodedOutputStream output) {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        output.WriteRawMessage(this);
      #else
        targetPlayerIds_.WriteTo(output, _repeated_targetPlayerIds_codec);
        if (EmojiId != 0) {
          output.WriteRawTag(16);
          output.WriteInt32(EmojiId);
        }
        if (pos_ != null) {
          output.WriteRawTag(26);
          output.WriteMessage(Pos);
        }
        if (IsReady != false) {
          output.WriteRawTag(32);
          output.WriteBool(IsReady);
        }
        if (PlayIndex != 0) {
          output.WriteRawTag(40);
          output.WriteInt32(PlayIndex);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(output);
        }
      #endif
      }

      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        targetPlayerIds_.WriteTo(ref output, _repeated_targetPlayerIds_codec);
        if (EmojiId != 0) {
          output.WriteRawTag(16);
          output.WriteInt32(EmojiId);
        }
        if (pos_ != null) {
          output.WriteRawTag(26);
          output.WriteMessage(Pos);
        }
        if (IsReady != false) {
          output.WriteRawTag(32);
          output.WriteBool(IsReady);
        }
        if (PlayIndex != 0) {
          output.WriteRawTag(40);
          output.WriteInt32(PlayIndex);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }
      #endif

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public int CalculateSize() {
        int size = 0;
        size += targetPlayerIds_.CalculateSize(_repeated_targetPlayerIds_codec);
        if (EmojiId != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(EmojiId);
        }
        if (pos_ != null) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(Pos);
        }
        if (IsReady != false) {
          size += 1 + 1;
        }
        if (PlayIndex != 0) {
          size += 1 + pb::CodedOutputStream.ComputeInt32Size(PlayIndex);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(StateParamEmojiPlay other) {
        if (other == null) {
          return;
        }
        targetPlayerIds_.Add(other.targetPlayerIds_);
        if (other.EmojiId != 0) {
          EmojiId = other.EmojiId;
        }
        if (other.pos_ != null) {
          if (pos_ == null) {
            Pos = new global::Romsg.Vec3();
          }
          Pos.MergeFrom(other.Pos);
        }
        if (other.IsReady != false) {
          IsReady = other.IsReady;
        }
        if (other.PlayIndex != 0) {
          PlayIndex = other.PlayIndex;
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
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
            case 10:
            case 8: {
              targetPlayerIds_.AddEntriesFrom(input, _repeated_targetPlayerIds_codec);
              break;
            }
            case 16: {
              EmojiId = input.ReadInt32();
              break;
            }
            case 26: {
              if (pos_ == null) {
                Pos = new global::Romsg.Vec3();
              }
              input.ReadMessage(Pos);
              break;
            }
            case 32: {
              IsReady = input.ReadBool();
              break;
            }
            case 40: {
              PlayIndex = input.ReadInt32();
              break;
            }
          }
        }
      #endif
      }

      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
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
            case 10:
            case 8: {
              targetPlayerIds_.AddEntriesFrom(ref input, _repeated_targetPlayerIds_codec);
              break;
            }
            case 16: {
              EmojiId = input.ReadInt32();
              break;
            }
            case 26: {
              if (pos_ == null) {
                Pos = new global::Romsg.Vec3();
              }
              input.ReadMessage(Pos);
              break;
            }
            case 32: {
              IsReady = input.ReadBool();
              break;
            }
            case 40: {
              PlayIndex = input.ReadInt32();
              break;
            }
          }
        }
      }
      #endif

    }

    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class PowerUnit : pb::IMessage<PowerUnit>
    #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        , pb::IBufferMessage
    #endif
    {
      private static readonly pb::MessageParser<PowerUnit> _parser = new pb::MessageParser<PowerUnit>(() => new PowerUnit());
      private pb::UnknownFieldSet _unknownFields;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pb::MessageParser<PowerUnit> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public static pbr::MessageDescriptor Descriptor {
        get { return global::Romsg.MGCommonReflection.Descriptor.MessageTypes[116]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public PowerUnit() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public PowerUnit(PowerUnit other) : this() {
        normalPower_ = other.normalPower_;
        seasonPower_ = other.seasonPower_;
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public PowerUnit Clone() {
        return new PowerUnit(this);
      }

      /// <summary>Field number for the "normal_power" field.</summary>
      public const int NormalPowerFieldNumber = 1;
      private long normalPower_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public long NormalPower {
        get { return normalPower_; }
        set {
          normalPower_ = value;
        }
      }

      /// <summary>Field number for the "season_power" field.</summary>
      public const int SeasonPowerFieldNumber = 2;
      private long seasonPower_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public long SeasonPower {
        get { return seasonPower_; }
        set {
          seasonPower_ = value;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override bool Equals(object other) {
        return Equals(other as PowerUnit);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public bool Equals(PowerUnit other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        if (NormalPower != other.NormalPower) return false;
        if (SeasonPower != other.SeasonPower) return false;
        return object.Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override int GetHashCode() {
        int hash = 1;
        if (NormalPower != 0L) hash ^= NormalPower.GetHashCode();
        if (SeasonPower != 0L) hash ^= SeasonPower.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public void WriteTo(pb::CodedOutputStream output) {
      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
        output.WriteRawMessage(this);
      #else
        if (NormalPower != 0L) {
          output.WriteRawTag(8);
          output.WriteInt64(NormalPower);
        }
        if (SeasonPower != 0L) {
          output.WriteRawTag(16);
          output.WriteInt64(SeasonPower);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(output);
        }
      #endif
      }

      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        if (NormalPower != 0L) {
          output.WriteRawTag(8);
          output.WriteInt64(NormalPower);
        }
        if (SeasonPower != 0L) {
          output.WriteRawTag(16);
          output.WriteInt64(SeasonPower);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }
      #endif

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public int CalculateSize() {
        int size = 0;
        if (NormalPower != 0L) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(NormalPower);
        }
        if (SeasonPower != 0L) {
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(SeasonPower);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
      public void MergeFrom(PowerUnit other) {
        if (other == null) {
          return;
        }
        if (other.NormalPower != 0L) {
          NormalPower = other.NormalPower;
        }
        if (other.SeasonPower != 0L) {
          SeasonPower = other.SeasonPower;
        }
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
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
            case 8: {
              NormalPower = input.ReadInt64();
              break;
            }
            case 16: {
              SeasonPower = input.ReadInt64();
              break;
            }
          }
        }
      #endif
      }

      #if !GOOGLE_PROTOBUF_REFSTRUCT_COMPATIBILITY_MODE
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      [global::System.Runtime.CompilerServices.CompilerGenerated]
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
            case 8: {
              NormalPower = input.ReadInt64();
              break;
            }
            case 16: {
              SeasonPower = input.ReadInt64();
              break;
            }
          }
        }
      }
      #endif

    }

}

#endregion Designer generated code
