/*
 * Defines a protobuf message with seven optional scalar fields (guild ID, power, rank, rank order,
 * match area, score and a rank-lift enum) and tracks which are set in one bit mask, so unset
 * fields read as their defaults and are left off the wire. Values arrive through the setters,
 * through MergeFrom from another instance, or by parsing via Parser or
 * MergeFrom(CodedInputStream), which lead to InternalMergeFrom. They leave through WriteTo, which
 * leads to InternalWriteTo, and CalculateSize predicts the encoded length. Tags the class does not
 * recognise are kept as unknown fields and written back after the known ones.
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
/// 公会联赛单个队伍中单场战斗的增量信息。
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public sealed class GuildLeagueGuildMatchInfoIncrement : pb::IMessage<GuildLeagueGuildMatchInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory makes an empty instance through the parameterless constructor,
  /// then fills it from the input.
  /// </summary>
  private static readonly pb::MessageParser<GuildLeagueGuildMatchInfoIncrement> _parser = new pb::MessageParser<GuildLeagueGuildMatchInfoIncrement>(() => new GuildLeagueGuildMatchInfoIncrement());
  /// <summary>
  /// Holds fields read from the wire whose tags are not among the seven known ones, so they survive
  /// a parse and re-encode round trip; stays null until one is met.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence mask with one bit per field: 1 GuildID, 2 Power, 4 Rank, 8 RankOrder, 16 Matcharea,
  /// 32 Score, 64 RankLift. A new field must take the next free bit, 128, and use it in every Has,
  /// getter, setter and Clear member.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<GuildLeagueGuildMatchInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Picks the second message type listed in the reflection descriptor, so the order of messages
    // there must match this index.
    get { return global::Romsg.MGGuildLeagueIncrementReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildLeagueGuildMatchInfoIncrement() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildLeagueGuildMatchInfoIncrement(GuildLeagueGuildMatchInfoIncrement other) : this() {
    // Copying the mask together with the backing fields keeps the same fields marked present in
    // the copy, including any stale value hidden behind a cleared bit.
    _hasBits0 = other._hasBits0;
    guildID_ = other.guildID_;
    power_ = other.power_;
    rank_ = other.rank_;
    rankOrder_ = other.rankOrder_;
    matcharea_ = other.matcharea_;
    score_ = other.score_;
    rankLift_ = other.rankLift_;
    // The unknown fields are cloned rather than shared, so merging into the copy later does not
    // touch the source's set.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GuildLeagueGuildMatchInfoIncrement Clone() {
    return new GuildLeagueGuildMatchInfoIncrement(this);
  }

  /// <summary>Field number for the "GuildID" field.</summary>
  public const int GuildIDFieldNumber = 10;
  /// <summary>
  /// Value the getter returns while bit 1 is clear, whatever guildID_ holds.
  /// </summary>
  private readonly static long GuildIDDefaultValue = 0L;

  private long guildID_;
  /// <summary>
  ///交战的公会ID
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long GuildID {
    // The backing field is read only when bit 1 is set; after ClearGuildID the old value stays in
    // guildID_ but this getter returns 0.
    get { if ((_hasBits0 & 1) != 0) { return guildID_; } else { return GuildIDDefaultValue; } }
    set {
      // Any assignment, even of 0, marks the field present, so a zero set this way is still
      // written out by InternalWriteTo.
      _hasBits0 |= 1;
      guildID_ = value;
    }
  }
  /// <summary>Gets whether the "GuildID" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasGuildID {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "GuildID" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearGuildID() {
    // Only the presence bit is dropped; guildID_ keeps its value, which a later set overwrites.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "Power" field.</summary>
  public const int PowerFieldNumber = 20;
  private readonly static long PowerDefaultValue = 0L;

  private long power_;
  /// <summary>
  ///公会总战力
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long Power {
    // Same pattern with bit 2: e.g. with Power never set, the getter gives 0 even if the copy
    // constructor carried over a non-zero power_.
    get { if ((_hasBits0 & 2) != 0) { return power_; } else { return PowerDefaultValue; } }
    set {
      _hasBits0 |= 2;
      power_ = value;
    }
  }
  /// <summary>Gets whether the "Power" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPower {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "Power" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPower() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "Rank" field.</summary>
  public const int RankFieldNumber = 30;
  private readonly static int RankDefaultValue = 0;

  private int rank_;
  /// <summary>
  ///交战公会当前排名
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Rank {
    // Rank uses bit 4; unset, it reads as 0.
    get { if ((_hasBits0 & 4) != 0) { return rank_; } else { return RankDefaultValue; } }
    set {
      _hasBits0 |= 4;
      rank_ = value;
    }
  }
  /// <summary>Gets whether the "Rank" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasRank {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "Rank" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearRank() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "RankOrder" field.</summary>
  public const int RankOrderFieldNumber = 40;
  private readonly static int RankOrderDefaultValue = 0;

  private int rankOrder_;
  /// <summary>
  ///排名次序
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int RankOrder {
    // RankOrder uses bit 8; unset, it reads as 0.
    get { if ((_hasBits0 & 8) != 0) { return rankOrder_; } else { return RankOrderDefaultValue; } }
    set {
      _hasBits0 |= 8;
      rankOrder_ = value;
    }
  }
  /// <summary>Gets whether the "RankOrder" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasRankOrder {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "RankOrder" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearRankOrder() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "Matcharea" field.</summary>
  public const int MatchareaFieldNumber = 50;
  private readonly static int MatchareaDefaultValue = 0;

  private int matcharea_;
  /// <summary>
  ///战斗场地
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Matcharea {
    // Matcharea uses bit 16; unset, it reads as 0.
    get { if ((_hasBits0 & 16) != 0) { return matcharea_; } else { return MatchareaDefaultValue; } }
    set {
      _hasBits0 |= 16;
      matcharea_ = value;
    }
  }
  /// <summary>Gets whether the "Matcharea" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasMatcharea {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "Matcharea" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearMatcharea() {
    _hasBits0 &= ~16;
  }

  /// <summary>Field number for the "Score" field.</summary>
  public const int ScoreFieldNumber = 60;
  private readonly static int ScoreDefaultValue = 0;

  private int score_;
  /// <summary>
  ///战力
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int Score {
    // Score uses bit 32; unset, it reads as 0.
    get { if ((_hasBits0 & 32) != 0) { return score_; } else { return ScoreDefaultValue; } }
    set {
      _hasBits0 |= 32;
      score_ = value;
    }
  }
  /// <summary>Gets whether the "Score" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasScore {
    get { return (_hasBits0 & 32) != 0; }
  }
  /// <summary>Clears the value of the "Score" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearScore() {
    _hasBits0 &= ~32;
  }

  /// <summary>Field number for the "RankLift" field.</summary>
  public const int RankLiftFieldNumber = 70;
  /// <summary>
  /// Default for RankLift while bit 64 is clear is the enum's None member.
  /// </summary>
  private readonly static global::Romsg.GuildLeagueRankLift RankLiftDefaultValue = global::Romsg.GuildLeagueRankLift.None;

  private global::Romsg.GuildLeagueRankLift rankLift_;
  /// <summary>
  ///交战结果
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.GuildLeagueRankLift RankLift {
    // Unset, this returns None rather than whatever enum value rankLift_ last held.
    get { if ((_hasBits0 & 64) != 0) { return rankLift_; } else { return RankLiftDefaultValue; } }
    set {
      _hasBits0 |= 64;
      rankLift_ = value;
    }
  }
  /// <summary>Gets whether the "RankLift" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasRankLift {
    get { return (_hasBits0 & 64) != 0; }
  }
  /// <summary>Clears the value of the "RankLift" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearRankLift() {
    // Clears bit 64 only; HasRankLift becomes false and the getter falls back to None.
    _hasBits0 &= ~64;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as cast yields null for any other type, and the typed overload returns false for null.
    return Equals(other as GuildLeagueGuildMatchInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(GuildLeagueGuildMatchInfoIncrement other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Comparison goes through the getters, not the mask, so a field set explicitly to its default
    // equals the same field left unset.
    if (GuildID != other.GuildID) return false;
    if (Power != other.Power) return false;
    if (Rank != other.Rank) return false;
    if (RankOrder != other.RankOrder) return false;
    if (Matcharea != other.Matcharea) return false;
    if (Score != other.Score) return false;
    if (RankLift != other.RankLift) return false;
    // Unknown fields take part too, so two messages with equal known values but different
    // unrecognised wire data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in each present field's hash; absent fields add nothing, in line with
    // Equals treating unset and default alike because 0 and None hash to 0.
    int hash = 1;
    if (HasGuildID) hash ^= GuildID.GetHashCode();
    if (HasPower) hash ^= Power.GetHashCode();
    if (HasRank) hash ^= Rank.GetHashCode();
    if (HasRankOrder) hash ^= RankOrder.GetHashCode();
    if (HasMatcharea) hash ^= Matcharea.GetHashCode();
    if (HasScore) hash ^= Score.GetHashCode();
    if (HasRankLift) hash ^= RankLift.GetHashCode();
    // A null unknown-field set adds nothing to the hash.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Gives a JSON-style text form of the message, used for the debugger display attribute on the
    // class.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands off to the buffer-based writer, which ends up in InternalWriteTo below.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in field-number order and only when their presence bit is set; each tag
    // is the field number shifted left three bits with wire type 0 (varint).
    if (HasGuildID) {
      // GuildID is field 10, so the tag is 10 << 3 = 80, which fits in a single varint byte.
      output.WriteRawTag(80);
      output.WriteInt64(GuildID);
    }
    if (HasPower) {
      // Power is field 20: tag 160 needs two varint bytes, 160 & 127 = 32 with the high bit set
      // gives 160, then 160 >> 7 = 1.
      output.WriteRawTag(160, 1);
      output.WriteInt64(Power);
    }
    if (HasRank) {
      // Rank is field 30: tag 240 encodes as 240 & 127 = 112 plus the continuation bit, giving
      // 240, then 240 >> 7 = 1.
      output.WriteRawTag(240, 1);
      output.WriteInt32(Rank);
    }
    if (HasRankOrder) {
      // RankOrder is field 40: tag 320 gives 320 & 127 = 64, plus 128 is 192, then 320 >> 7 = 2.
      output.WriteRawTag(192, 2);
      output.WriteInt32(RankOrder);
    }
    if (HasMatcharea) {
      // Matcharea is field 50: tag 400 gives 400 & 127 = 16, plus 128 is 144, then 400 >> 7 = 3.
      output.WriteRawTag(144, 3);
      output.WriteInt32(Matcharea);
    }
    if (HasScore) {
      // Score is field 60: tag 480 gives 480 & 127 = 96, plus 128 is 224, then 480 >> 7 = 3.
      output.WriteRawTag(224, 3);
      output.WriteInt32(Score);
    }
    if (HasRankLift) {
      // RankLift is field 70: tag 560 gives 560 & 127 = 48, plus 128 is 176, then 560 >> 7 = 4;
      // the enum goes out as its int value.
      output.WriteRawTag(176, 4);
      output.WriteEnum((int) RankLift);
    }
    // Unrecognised fields read earlier are appended after all known fields.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must match InternalWriteTo byte for byte: one tag cost plus the varint size of each present
    // value, plus the unknown fields.
    int size = 0;
    if (HasGuildID) {
      // One byte for tag 80, since only GuildID's tag is below 128.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildID);
    }
    if (HasPower) {
      // Two tag bytes here and for every later field, whose tags are all 128 or more; a negative
      // int64 costs ten varint bytes.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(Power);
    }
    if (HasRank) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(Rank);
    }
    if (HasRankOrder) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(RankOrder);
    }
    if (HasMatcharea) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(Matcharea);
    }
    if (HasScore) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(Score);
    }
    if (HasRankLift) {
      // Enums are sized as their int value, the same way InternalWriteTo writes them.
      size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) RankLift);
    }
    if (_unknownFields != null) {
      // Counts the unknown fields that InternalWriteTo appends at the end.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(GuildLeagueGuildMatchInfoIncrement other) {
    // Merging from null leaves this instance unchanged.
    if (other == null) {
      return;
    }
    // Only fields present in the other message are copied, so unset fields there never overwrite
    // values here; setting through the property also raises the matching bit here.
    if (other.HasGuildID) {
      GuildID = other.GuildID;
    }
    if (other.HasPower) {
      Power = other.Power;
    }
    if (other.HasRank) {
      Rank = other.Rank;
    }
    if (other.HasRankOrder) {
      RankOrder = other.RankOrder;
    }
    if (other.HasMatcharea) {
      Matcharea = other.Matcharea;
    }
    if (other.HasScore) {
      Score = other.Score;
    }
    if (other.HasRankLift) {
      RankLift = other.RankLift;
    }
    // Appends the other message's unknown fields to this one's; the helper handles a null on
    // either side.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Reads the whole input into this instance by way of InternalMergeFrom, merging into any
    // values already set.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // A tag of 0 means the input is used up, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks the end of a group; returning here lets an enclosing group parse resume at
    // that point.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    // Each case matches the full tag, field number and wire type together, so a known field number
    // sent with another wire type falls to default and is kept as unknown.
    switch (tag) {
        default:
          // Stores the unrecognised field so WriteTo can emit it again unchanged.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // Reading through the setter sets the presence bit; if a field repeats in the input, the
        // last value read wins.
        case 80: {
          GuildID = input.ReadInt64();
          break;
        }
        // The switch uses tag 160 for Power, where InternalWriteTo writes the same tag as the two
        // varint bytes 160, 1.
        case 160: {
          Power = input.ReadInt64();
          break;
        }
        case 240: {
          Rank = input.ReadInt32();
          break;
        }
        // Tag 320 for RankOrder is the value that the bytes 192, 2 written by InternalWriteTo
        // decode to.
        case 320: {
          RankOrder = input.ReadInt32();
          break;
        }
        case 400: {
          Matcharea = input.ReadInt32();
          break;
        }
        case 480: {
          Score = input.ReadInt32();
          break;
        }
        case 560: {
          // The raw int is cast straight to the enum, so a number with no named member is still
          // stored and marked present.
          RankLift = (global::Romsg.GuildLeagueRankLift) input.ReadEnum();
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
