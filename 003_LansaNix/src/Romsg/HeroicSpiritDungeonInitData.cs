/*
 * Defines two wire messages that carry start-up data, each holding only 64-bit integer fields,
 * plus the static holder for the descriptor that the second message reports. Each message works
 * the same way. Setters fill private fields, and InternalWriteTo writes only the fields that are
 * not zero, in field-number order. CalculateSize predicts the same byte count. InternalMergeFrom
 * reads tags back until the input ends and keeps any tag it does not know in _unknownFields. Those
 * unknown fields are then written out again and take part in equality and hashing.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.IO;
using global::System.Threading;
using global::System.Diagnostics;
using global::System.Threading.Tasks;
using global::Google.Protobuf;
using global::Google.Protobuf.Collections;
using global::Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using sys = global::System;
namespace Romsg {
/// <summary>
/// Message with a single long field, ChallengeId; a value of zero is treated as absent on the wire
/// and in MergeFrom.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class HeroicSpiritDungeonInitData : pb::IMessage<HeroicSpiritDungeonInitData>
    , pb::IMessage
    , sys::IEquatable<HeroicSpiritDungeonInitData>
    , pb::IDeepCloneable<HeroicSpiritDungeonInitData>
    , pb::IBufferMessage
{
    /// <summary>
    /// Shared factory-backed parser; each parse starts from a fresh empty instance and fills it
    /// through MergeFrom(CodedInputStream).
    /// </summary>
    private static readonly pb::MessageParser<HeroicSpiritDungeonInitData> _parser = new pb::MessageParser<HeroicSpiritDungeonInitData>(() => new HeroicSpiritDungeonInitData());
    /// <summary>
    /// Stays null until a tag outside the known cases is read or merged in; null here means nothing
    /// extra is written or counted.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<HeroicSpiritDungeonInitData> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up by position: this message must stay the first message type in that file
      // descriptor, or the wrong descriptor is returned.
      get { return global::Romsg.MGHeroicSpiritReflection.Descriptor.MessageTypes[0]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HeroicSpiritDungeonInitData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HeroicSpiritDungeonInitData(HeroicSpiritDungeonInitData other) : this() {
      // A long is copied by value, so only the unknown-field set needs its own copy to keep the
      // clone independent of the source.
      challengeId_ = other.challengeId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HeroicSpiritDungeonInitData Clone() {
      return new HeroicSpiritDungeonInitData(this);
    }

    /// <summary>Field number for the "challengeId" field.</summary>
    public const int ChallengeIdFieldNumber = 1;
    /// <summary>
    /// Zero is both the default and the "not present" value, so a message with ChallengeId 0
    /// serialises to zero bytes.
    /// </summary>
    private long challengeId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long ChallengeId {
      get { return challengeId_; }
      set {
        challengeId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as HeroicSpiritDungeonInitData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(HeroicSpiritDungeonInitData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Field values are compared first, then the unknown fields, so two messages with the same
      // ChallengeId but different unread extra data are not equal.
      if (ChallengeId != other.ChallengeId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // A zero field is skipped, so an empty message hashes to 1; equal messages still get equal
      // hashes because Equals compares the same data.
      if (ChallengeId != 0L) hash ^= ChallengeId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Routes through the buffer-based path, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is field number 1 shifted left by three, with wire type 0 (varint); a zero value is
      // skipped so the default costs no bytes.
      if (ChallengeId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(ChallengeId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ChallengeId != 0L) {
        // One tag byte plus the varint length; for example, 300 needs 2 varint bytes, giving 3,
        // while any negative value takes 10 varint bytes, giving 11.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(ChallengeId);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(HeroicSpiritDungeonInitData other) {
      if (other == null) {
        return;
      }
      // A zero in the source never overwrites a value here, so MergeFrom cannot reset ChallengeId
      // back to 0.
      if (other.ChallengeId != 0L) {
        ChallengeId = other.ChallengeId;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the enclosing length limit, which stops
      // the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so parsing hands control back to the caller instead
      // of treating it as a field.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag without a case, including field 1 sent with an unexpected wire type, is kept
            // whole so it survives a re-serialise.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            ChallengeId = input.ReadInt64();
            break;
          }
        }
      }
    }
  }
  /// <summary>
  /// Holds the parsed file descriptor for the messages and enums listed below; the static
  /// constructor runs once, on first use of Descriptor.
  /// </summary>
  public static class MGHiddenTreasureReflection {
    #region Descriptor
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static MGHiddenTreasureReflection() {
      // Base64 text is decoded into the serialized descriptor bytes; an invalid string would throw
      // here and fail type initialisation.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdNR19IaWRkZW5UcmVhc3VyZS5wcm90bxIFcm9tc2caEUZpZWxkT3B0aW9u",
            "LnByb3RvIo8BChZIaWRkZW5UcmVhc3VyZUluaXREYXRhEhIKCm5wY1NjZW5l",
            "SWQYASABKAMSDQoFbnBjSWQYAiABKAMSEQoJcGxheWVySWRzGAMgAygDEhIK",
            "Cm5wY0VudHJ5SWQYBCABKAMSFgoObW9uc3RlckVudHJ5SWQYBSABKAMSEwoL",
            "d2F2ZUVuZFRpbWUYBiABKAMiiwEKG0hpZGRlblRyZWFzdXJlTWFwSW5mb05v",
            "dGlmeRI0Cgpyb3VuZFN0YXRlGAEgASgOMiAucm9tc2cuRUhpZGRlblRyZWFz",
            "dXJlUm91bmRTdGF0ZRIQCghucGNDb3VudBgCIAEoBRIPCgdlbmRUaW1lGAMg",
            "ASgDEhMKC21heE5wY0NvdW50GAQgASgFIhwKGkhpZGRlblRyZWFzdXJlUm91",
            "bmRJbmZvUmVxIsgDChtIaWRkZW5UcmVhc3VyZVJvdW5kSW5mb1Jlc3ASDgoG",
            "cmVzdWx0GAEgASgFEg4KBmlzT3BlbhgCIAEoCBIQCghjdXJJbmRleBgDIAEo",
            "BRJACgd0aW1lTWFwGAQgAygLMi8ucm9tc2cuSGlkZGVuVHJlYXN1cmVSb3Vu",
            "ZEluZm9SZXNwLlRpbWVNYXBFbnRyeRIzCghpdGVtSW5mbxgFIAMoCzIhLnJv",
            "bXNnLkhpZGRlblRyZWFzdXJlR2Fpbkl0ZW1JbmZvEhQKDG5leHRPcGVuVGlt",
            "ZRgGIAEoAxJECglzY2VuZUluZm8YByADKAsyMS5yb21zZy5IaWRkZW5UcmVh",
            "c3VyZVJvdW5kSW5mb1Jlc3AuU2NlbmVJbmZvRW50cnkaTgoMVGltZU1hcEVu",
            "dHJ5EgsKA2tleRgBIAEoBRItCgV2YWx1ZRgCIAEoCzIeLnJvbXNnLkhpZGRl",
            "blRyZWFzdXJlUm91bmRJbmZvOgI4ARpUCg5TY2VuZUluZm9FbnRyeRILCgNr",
            "ZXkYASABKAMSMQoFdmFsdWUYAiABKAsyIi5yb21zZy5IaWRkZW5UcmVhc3Vy",
            "ZVNjZW5lTGluZUluZm86AjgBIoMBChtIaWRkZW5UcmVhc3VyZVNjZW5lTGlu",
            "ZUluZm8SEAoIc2NlbmVVaWQYASABKAMSEgoKc2NlbmVFbnRyeRgCIAEoAxIP",
            "CgdsaW5lTnVtGAMgASgDEhYKDm5wY1JlbWFpbkNvdW50GAQgASgDEhUKDW5w",
            "Y1JvdW5kQ291bnQYBSABKAMiWAoaSGlkZGVuVHJlYXN1cmVHYWluSXRlbUlu",
            "Zm8SDgoGaXRlbUlkGAEgASgFEhQKDGN1ckdhaW5Db3VudBgCIAEoAxIUCgxt",
            "YXhHYWluQ291bnQYAyABKAMiTAoXSGlkZGVuVHJlYXN1cmVSb3VuZEluZm8S",
            "DQoFaW5kZXgYASABKAUSEQoJc3RhcnRUaW1lGAIgASgDEg8KB2VuZFRpbWUY",
            "AyABKAMqqQEKF0VIaWRkZW5UcmVhc3VyZU5wY1N0YXRlEiAKHEVIaWRkZW5U",
            "cmVhc3VyZU5wY1N0YXRlX05vbmUQABIgChxFSGlkZGVuVHJlYXN1cmVOcGNT",
            "dGF0ZV9JZGxlEAESJQohRUhpZGRlblRyZWFzdXJlTnBjU3RhdGVfQ2FudEVu",
            "dGVyEAISIwofRUhpZGRlblRyZWFzdXJlTnBjU3RhdGVfRGVzdHJveRADKmYK",
            "GUVIaWRkZW5UcmVhc3VyZVJvdW5kU3RhdGUSJQohRUhpZGRlblRyZWFzdXJl",
            "Um91bmRTdGF0ZV9Ob3RPcGVuEAASIgoeRUhpZGRlblRyZWFzdXJlUm91bmRT",
            "dGF0ZV9PcGVuEAFiBnByb3RvMw=="));
      // Links the bytes to one dependency descriptor and to CLR types given positionally: two
      // enums, then seven messages in the order their Descriptor properties index into
      // MessageTypes. Each name array must follow the field order of its message. The response
      // entry carries two nested slots with no CLR class of their own.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Romsg.FieldOptionReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Romsg.EHiddenTreasureNpcState), typeof(global::Romsg.EHiddenTreasureRoundState), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HiddenTreasureInitData), global::Romsg.HiddenTreasureInitData.Parser, new[]{ "NpcSceneId", "NpcId", "PlayerIds", "NpcEntryId", "MonsterEntryId", "WaveEndTime" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HiddenTreasureMapInfoNotify), global::Romsg.HiddenTreasureMapInfoNotify.Parser, new[]{ "RoundState", "NpcCount", "EndTime", "MaxNpcCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HiddenTreasureRoundInfoReq), global::Romsg.HiddenTreasureRoundInfoReq.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HiddenTreasureRoundInfoResp), global::Romsg.HiddenTreasureRoundInfoResp.Parser, new[]{ "Result", "IsOpen", "CurIndex", "TimeMap", "ItemInfo", "NextOpenTime", "SceneInfo" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HiddenTreasureSceneLineInfo), global::Romsg.HiddenTreasureSceneLineInfo.Parser, new[]{ "SceneUid", "SceneEntry", "LineNum", "NpcRemainCount", "NpcRoundCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HiddenTreasureGainItemInfo), global::Romsg.HiddenTreasureGainItemInfo.Parser, new[]{ "ItemId", "CurGainCount", "MaxGainCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Romsg.HiddenTreasureRoundInfo), global::Romsg.HiddenTreasureRoundInfo.Parser, new[]{ "Index", "StartTime", "EndTime" }, null, null, null, null)}));
    }
    #endregion
  }
  #region Messages
  /// <summary>
  /// Message of five single long fields and one repeated long list. PlayerIds is the only field
  /// that appends on merge instead of replacing.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class HiddenTreasureInitData : pb::IMessage<HiddenTreasureInitData>
      , pb::IMessage
      , sys::IEquatable<HiddenTreasureInitData>
      , pb::IDeepCloneable<HiddenTreasureInitData>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<HiddenTreasureInitData> _parser = new pb::MessageParser<HiddenTreasureInitData>(() => new HiddenTreasureInitData());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<HiddenTreasureInitData> Parser { get { return _parser; } }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 ties this class to the first message registered in MGHiddenTreasureReflection;
      // reordering that list would break this lookup.
      get { return global::Romsg.MGHiddenTreasureReflection.Descriptor.MessageTypes[0]; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HiddenTreasureInitData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HiddenTreasureInitData(HiddenTreasureInitData other) : this() {
      npcSceneId_ = other.npcSceneId_;
      npcId_ = other.npcId_;
      // The list gets its own copy so that adding to the clone's PlayerIds does not change the
      // source, while the scalar longs copy by value.
      playerIds_ = other.playerIds_.Clone();
      npcEntryId_ = other.npcEntryId_;
      monsterEntryId_ = other.monsterEntryId_;
      waveEndTime_ = other.waveEndTime_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public HiddenTreasureInitData Clone() {
      return new HiddenTreasureInitData(this);
    }

    /// <summary>Field number for the "npcSceneId" field.</summary>
    public const int NpcSceneIdFieldNumber = 1;
    private long npcSceneId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long NpcSceneId {
      get { return npcSceneId_; }
      set {
        npcSceneId_ = value;
      }
    }

    /// <summary>Field number for the "npcId" field.</summary>
    public const int NpcIdFieldNumber = 2;
    private long npcId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long NpcId {
      get { return npcId_; }
      set {
        npcId_ = value;
      }
    }

    /// <summary>Field number for the "playerIds" field.</summary>
    public const int PlayerIdsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with wire type 2, so the ids are written as one packed length-prefixed
    /// block rather than one tag per value.
    /// </summary>
    private static readonly pb::FieldCodec<long> _repeated_playerIds_codec
        = pb::FieldCodec.ForInt64(26);
    /// <summary>
    /// Read-only reference with no setter: callers change the contents through PlayerIds, and the
    /// list object itself is never replaced, so it is never null.
    /// </summary>
    private readonly pbc::RepeatedField<long> playerIds_ = new pbc::RepeatedField<long>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<long> PlayerIds {
      get { return playerIds_; }
    }

    /// <summary>Field number for the "npcEntryId" field.</summary>
    public const int NpcEntryIdFieldNumber = 4;
    private long npcEntryId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long NpcEntryId {
      get { return npcEntryId_; }
      set {
        npcEntryId_ = value;
      }
    }

    /// <summary>Field number for the "monsterEntryId" field.</summary>
    public const int MonsterEntryIdFieldNumber = 5;
    private long monsterEntryId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long MonsterEntryId {
      get { return monsterEntryId_; }
      set {
        monsterEntryId_ = value;
      }
    }

    /// <summary>Field number for the "waveEndTime" field.</summary>
    public const int WaveEndTimeFieldNumber = 6;
    private long waveEndTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long WaveEndTime {
      get { return waveEndTime_; }
      set {
        waveEndTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as HiddenTreasureInitData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(HiddenTreasureInitData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (NpcSceneId != other.NpcSceneId) return false;
      if (NpcId != other.NpcId) return false;
      // Element-by-element and order-sensitive, so [1, 2] and [2, 1] make the messages unequal.
      if(!playerIds_.Equals(other.playerIds_)) return false;
      if (NpcEntryId != other.NpcEntryId) return false;
      if (MonsterEntryId != other.MonsterEntryId) return false;
      if (WaveEndTime != other.WaveEndTime) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (NpcSceneId != 0L) hash ^= NpcSceneId.GetHashCode();
      if (NpcId != 0L) hash ^= NpcId.GetHashCode();
      // Always mixed in, because the list object always exists; its hash comes from its contents.
      hash ^= playerIds_.GetHashCode();
      if (NpcEntryId != 0L) hash ^= NpcEntryId.GetHashCode();
      if (MonsterEntryId != 0L) hash ^= MonsterEntryId.GetHashCode();
      if (WaveEndTime != 0L) hash ^= WaveEndTime.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in ascending field-number order: 1, 2, 3, 4, 5, 6, then unknown fields.
      if (NpcSceneId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(NpcSceneId);
      }
      if (NpcId != 0L) {
        // Tag 16 is field 2 with varint wire type.
        output.WriteRawTag(16);
        output.WriteInt64(NpcId);
      }
      // An empty list writes nothing; otherwise it writes tag 26, the byte length and then every
      // value as a varint.
      playerIds_.WriteTo(ref output, _repeated_playerIds_codec);
      if (NpcEntryId != 0L) {
        // Tags 32, 40 and 48 below follow the same rule for fields 4, 5 and 6: field number times
        // 8, with wire type 0.
        output.WriteRawTag(32);
        output.WriteInt64(NpcEntryId);
      }
      if (MonsterEntryId != 0L) {
        output.WriteRawTag(40);
        output.WriteInt64(MonsterEntryId);
      }
      if (WaveEndTime != 0L) {
        output.WriteRawTag(48);
        output.WriteInt64(WaveEndTime);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (NpcSceneId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NpcSceneId);
      }
      if (NpcId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NpcId);
      }
      // Counts the packed block including its tag and length prefix; for PlayerIds [1, 300] that
      // is 1 tag byte, plus 1 length byte, plus 1 and 2 value bytes, making 5.
      size += playerIds_.CalculateSize(_repeated_playerIds_codec);
      if (NpcEntryId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(NpcEntryId);
      }
      if (MonsterEntryId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(MonsterEntryId);
      }
      if (WaveEndTime != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(WaveEndTime);
      }
      // Unknown data is counted last, matching its position in InternalWriteTo, so the total
      // equals the bytes actually written.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(HiddenTreasureInitData other) {
      if (other == null) {
        return;
      }
      // As in the other message, zeros in the source leave existing values untouched, so merge can
      // only set fields to non-zero values.
      if (other.NpcSceneId != 0L) {
        NpcSceneId = other.NpcSceneId;
      }
      if (other.NpcId != 0L) {
        NpcId = other.NpcId;
      }
      // Appends rather than replaces, so merging [7] into [7] yields [7, 7] and duplicates are
      // kept.
      playerIds_.Add(other.playerIds_);
      if (other.NpcEntryId != 0L) {
        NpcEntryId = other.NpcEntryId;
      }
      if (other.MonsterEntryId != 0L) {
        MonsterEntryId = other.MonsterEntryId;
      }
      if (other.WaveEndTime != 0L) {
        WaveEndTime = other.WaveEndTime;
      }
      // Unknown fields from both sides are combined rather than one set replacing the other.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Each pass reads one tag and dispatches on the full tag value, so both field number and
      // wire type must match a case.
      while ((tag = input.ReadTag()) != 0) {
      // A group end tag stops this message's parse and leaves the rest of the input to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unmatched tags are stored for round-tripping instead of being dropped or rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            NpcSceneId = input.ReadInt64();
            break;
          }
          case 16: {
            NpcId = input.ReadInt64();
            break;
          }
          // Accepts field 3 both packed (26) and as single varints (24), so senders using either
          // encoding parse into the same list, appending each time.
          case 26:
          case 24: {
            playerIds_.AddEntriesFrom(ref input, _repeated_playerIds_codec);
            break;
          }
          case 32: {
            NpcEntryId = input.ReadInt64();
            break;
          }
          case 40: {
            MonsterEntryId = input.ReadInt64();
            break;
          }
          // A repeated scalar tag for a single field simply overwrites, so the last value read for
          // field 6 wins.
          case 48: {
            WaveEndTime = input.ReadInt64();
            break;
          }
        }
      }
    }
  }
  #endregion
}
