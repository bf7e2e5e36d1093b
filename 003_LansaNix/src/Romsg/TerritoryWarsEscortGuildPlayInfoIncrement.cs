/*
 * Holds one guild's escort play record as a protocol buffer message whose scalar fields track
 * explicit presence, plus a nested one-of wrapper that carries either an All message or an Inc
 * message for the head icon. Setters record presence in a shared bit mask (or, for GuildName and
 * HeadIcon, as a non-null reference), and the Has and Clear members, the hash, the writer, the
 * size calculator and MergeFrom all read that same state. Writing goes from WriteTo into
 * InternalWriteTo, which emits only present fields in ascending field-number order. Parsing goes
 * from MergeFrom(CodedInputStream) into a tag switch that overwrites scalars, merges the icon and
 * keeps unrecognised tags as unknown fields. CalculateSize must count exactly the bytes the writer
 * emits, so a change to a field's number or type needs matching edits in the writer, the sizer and
 * the parse switch.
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
/// Message with eighteen fields numbered 10 to 180 in steps of ten. Sixteen scalars share the
/// _hasBits0 mask, GuildName uses a null check for presence, and HeadIcon is a nested message whose
/// presence is also its null-ness. The debugger display shows the JSON text from ToString.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class TerritoryWarsEscortGuildPlayInfoIncrement : pb::IMessage<TerritoryWarsEscortGuildPlayInfoIncrement>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory builds an empty instance that parsing then fills through
  /// InternalMergeFrom, so each parsed message starts with every presence bit clear and no unknown
  /// fields.
  /// </summary>
  private static readonly pb::MessageParser<TerritoryWarsEscortGuildPlayInfoIncrement> _parser = new pb::MessageParser<TerritoryWarsEscortGuildPlayInfoIncrement>(() => new TerritoryWarsEscortGuildPlayInfoIncrement());
  /// <summary>
  /// Collects fields whose tags the parse switch does not recognise. It stays null until the first
  /// such field arrives, and it is written back after the known fields so those bytes survive a
  /// parse-then-write round trip.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence mask in field order: 1 guildId, 2 isBuyer, 4 buyNum, 8 sellNum, 16 startPlayTime, 32
  /// transportNum, 64 robNum, 128 toTransportNum, 256 startCartNum, 512 transportCartNum, 1024
  /// destoryCartNum, 2048 pointId, 4096 lostNum, 8192 pickNum, 16384 startAdvancedCartNum, 32768
  /// transportAdvancedCartNum. Only the low 16 bits are in use, so a new scalar would take 65536.
  /// </summary>
  private int _hasBits0;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<TerritoryWarsEscortGuildPlayInfoIncrement> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Resolves this type as entry 10 of the top-level message list in the
    // MGTerritoryWarsIncrementReflection file descriptor. That list follows the order in which
    // messages are declared, so the index must change if that order does.
    get { return global::Romsg.MGTerritoryWarsIncrementReflection.Descriptor.MessageTypes[10]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TerritoryWarsEscortGuildPlayInfoIncrement() {
  }

  /// <summary>
  /// Copies the presence mask and every backing field as stored, including values left behind after
  /// a Clear call. The copy therefore reports the same Has results and the same getter values as
  /// the source.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TerritoryWarsEscortGuildPlayInfoIncrement(TerritoryWarsEscortGuildPlayInfoIncrement other) : this() {
    // Copying the mask first keeps presence exact. Copying only the values would leave every Has
    // property false on the copy.
    _hasBits0 = other._hasBits0;
    guildId_ = other.guildId_;
    isBuyer_ = other.isBuyer_;
    buyNum_ = other.buyNum_;
    sellNum_ = other.sellNum_;
    startPlayTime_ = other.startPlayTime_;
    transportNum_ = other.transportNum_;
    robNum_ = other.robNum_;
    toTransportNum_ = other.toTransportNum_;
    startCartNum_ = other.startCartNum_;
    transportCartNum_ = other.transportCartNum_;
    destoryCartNum_ = other.destoryCartNum_;
    pointId_ = other.pointId_;
    lostNum_ = other.lostNum_;
    pickNum_ = other.pickNum_;
    // Sharing the string reference is enough because .NET strings are immutable; a null here
    // carries over as an absent name.
    guildName_ = other.guildName_;
    // The icon is cloned deeply so that later edits to either message's icon do not reach the
    // other; a null stays null, meaning no icon.
    headIcon_ = other.headIcon_ != null ? other.headIcon_.Clone() : null;
    startAdvancedCartNum_ = other.startAdvancedCartNum_;
    transportAdvancedCartNum_ = other.transportAdvancedCartNum_;
    // Unknown fields are cloned too, so the copy writes the same extra bytes as the original.
    _unknownFields = other._unknownFields != null ? pb::UnknownFieldSet.Clone(other._unknownFields) : null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public TerritoryWarsEscortGuildPlayInfoIncrement Clone() {
    // Deep copy built by the copy constructor above; mutating the result leaves this instance
    // unchanged.
    return new TerritoryWarsEscortGuildPlayInfoIncrement(this);
  }

  /// <summary>Field number for the "guildId" field.</summary>
  public const int GuildIdFieldNumber = 10;
  /// <summary>
  /// Value the getter returns while bit 1 is clear; the backing field itself may still hold an
  /// older value after ClearGuildId.
  /// </summary>
  private readonly static long GuildIdDefaultValue = 0L;

  private long guildId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long GuildId {
    // Example: after GuildId = 5 and then ClearGuildId(), guildId_ still holds 5 but bit 1 is off,
    // so the getter returns 0 and HasGuildId is false.
    get { if ((_hasBits0 & 1) != 0) { return guildId_; } else { return GuildIdDefaultValue; } }
    set {
      // Setting marks the field present even when the value is 0, so an explicit 0 is written on
      // the wire while an unset field is skipped.
      _hasBits0 |= 1;
      guildId_ = value;
    }
  }
  /// <summary>Gets whether the "guildId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasGuildId {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "guildId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearGuildId() {
    // Turns off bit 1 only and leaves guildId_ untouched; the stale value stays hidden behind the
    // getter until the next set.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "isBuyer" field.</summary>
  public const int IsBuyerFieldNumber = 20;
  private readonly static bool IsBuyerDefaultValue = false;

  private bool isBuyer_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool IsBuyer {
    // Bit 2 guards this value. False is returned both when the field is unset and when it is set
    // to false, so only HasIsBuyer tells the two apart.
    get { if ((_hasBits0 & 2) != 0) { return isBuyer_; } else { return IsBuyerDefaultValue; } }
    set {
      _hasBits0 |= 2;
      isBuyer_ = value;
    }
  }
  /// <summary>Gets whether the "isBuyer" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasIsBuyer {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "isBuyer" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearIsBuyer() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "buyNum" field.</summary>
  public const int BuyNumFieldNumber = 30;
  private readonly static long BuyNumDefaultValue = 0L;

  private long buyNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long BuyNum {
    // Bit 4 guards this value. Like every scalar here, it reads 0 until set and keeps any set
    // value, including 0, visible to HasBuyNum.
    get { if ((_hasBits0 & 4) != 0) { return buyNum_; } else { return BuyNumDefaultValue; } }
    set {
      _hasBits0 |= 4;
      buyNum_ = value;
    }
  }
  /// <summary>Gets whether the "buyNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasBuyNum {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "buyNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearBuyNum() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "sellNum" field.</summary>
  public const int SellNumFieldNumber = 40;
  private readonly static long SellNumDefaultValue = 0L;

  private long sellNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long SellNum {
    // Bit 8; follows the same set, read and clear pattern as GuildId.
    get { if ((_hasBits0 & 8) != 0) { return sellNum_; } else { return SellNumDefaultValue; } }
    set {
      _hasBits0 |= 8;
      sellNum_ = value;
    }
  }
  /// <summary>Gets whether the "sellNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasSellNum {
    get { return (_hasBits0 & 8) != 0; }
  }
  /// <summary>Clears the value of the "sellNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearSellNum() {
    _hasBits0 &= ~8;
  }

  /// <summary>Field number for the "startPlayTime" field.</summary>
  public const int StartPlayTimeFieldNumber = 50;
  private readonly static long StartPlayTimeDefaultValue = 0L;

  private long startPlayTime_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long StartPlayTime {
    // Bit 16; the getter gives 0 when the field is unset, so callers that need to tell "unset"
    // from "0" must check HasStartPlayTime.
    get { if ((_hasBits0 & 16) != 0) { return startPlayTime_; } else { return StartPlayTimeDefaultValue; } }
    set {
      _hasBits0 |= 16;
      startPlayTime_ = value;
    }
  }
  /// <summary>Gets whether the "startPlayTime" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasStartPlayTime {
    get { return (_hasBits0 & 16) != 0; }
  }
  /// <summary>Clears the value of the "startPlayTime" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearStartPlayTime() {
    _hasBits0 &= ~16;
  }

  /// <summary>Field number for the "transportNum" field.</summary>
  public const int TransportNumFieldNumber = 60;
  private readonly static long TransportNumDefaultValue = 0L;

  private long transportNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long TransportNum {
    // Bit 32 guards this value; the pattern matches the other int64 fields.
    get { if ((_hasBits0 & 32) != 0) { return transportNum_; } else { return TransportNumDefaultValue; } }
    set {
      _hasBits0 |= 32;
      transportNum_ = value;
    }
  }
  /// <summary>Gets whether the "transportNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTransportNum {
    get { return (_hasBits0 & 32) != 0; }
  }
  /// <summary>Clears the value of the "transportNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTransportNum() {
    _hasBits0 &= ~32;
  }

  /// <summary>Field number for the "robNum" field.</summary>
  public const int RobNumFieldNumber = 70;
  private readonly static long RobNumDefaultValue = 0L;

  private long robNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long RobNum {
    // Bit 64 guards this value.
    get { if ((_hasBits0 & 64) != 0) { return robNum_; } else { return RobNumDefaultValue; } }
    set {
      _hasBits0 |= 64;
      robNum_ = value;
    }
  }
  /// <summary>Gets whether the "robNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasRobNum {
    get { return (_hasBits0 & 64) != 0; }
  }
  /// <summary>Clears the value of the "robNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearRobNum() {
    _hasBits0 &= ~64;
  }

  /// <summary>Field number for the "toTransportNum" field.</summary>
  public const int ToTransportNumFieldNumber = 80;
  private readonly static long ToTransportNumDefaultValue = 0L;

  private long toTransportNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long ToTransportNum {
    // Bit 128 guards this value, the last bit of the low byte of the mask.
    get { if ((_hasBits0 & 128) != 0) { return toTransportNum_; } else { return ToTransportNumDefaultValue; } }
    set {
      _hasBits0 |= 128;
      toTransportNum_ = value;
    }
  }
  /// <summary>Gets whether the "toTransportNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasToTransportNum {
    get { return (_hasBits0 & 128) != 0; }
  }
  /// <summary>Clears the value of the "toTransportNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearToTransportNum() {
    _hasBits0 &= ~128;
  }

  /// <summary>Field number for the "startCartNum" field.</summary>
  public const int StartCartNumFieldNumber = 90;
  private readonly static int StartCartNumDefaultValue = 0;

  private int startCartNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int StartCartNum {
    // Bit 256 guards this value. This is an int32 field, so a negative value is still written as a
    // ten-byte sign-extended varint by WriteInt32.
    get { if ((_hasBits0 & 256) != 0) { return startCartNum_; } else { return StartCartNumDefaultValue; } }
    set {
      _hasBits0 |= 256;
      startCartNum_ = value;
    }
  }
  /// <summary>Gets whether the "startCartNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasStartCartNum {
    get { return (_hasBits0 & 256) != 0; }
  }
  /// <summary>Clears the value of the "startCartNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearStartCartNum() {
    _hasBits0 &= ~256;
  }

  /// <summary>Field number for the "transportCartNum" field.</summary>
  public const int TransportCartNumFieldNumber = 100;
  private readonly static int TransportCartNumDefaultValue = 0;

  private int transportCartNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int TransportCartNum {
    // Bit 512 guards this value; it is an int32 like StartCartNum.
    get { if ((_hasBits0 & 512) != 0) { return transportCartNum_; } else { return TransportCartNumDefaultValue; } }
    set {
      _hasBits0 |= 512;
      transportCartNum_ = value;
    }
  }
  /// <summary>Gets whether the "transportCartNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTransportCartNum {
    get { return (_hasBits0 & 512) != 0; }
  }
  /// <summary>Clears the value of the "transportCartNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTransportCartNum() {
    _hasBits0 &= ~512;
  }

  /// <summary>Field number for the "destoryCartNum" field.</summary>
  public const int DestoryCartNumFieldNumber = 110;
  private readonly static int DestoryCartNumDefaultValue = 0;

  private int destoryCartNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int DestoryCartNum {
    // Bit 1024 guards this value; the name is used as it stands throughout the wire code.
    get { if ((_hasBits0 & 1024) != 0) { return destoryCartNum_; } else { return DestoryCartNumDefaultValue; } }
    set {
      _hasBits0 |= 1024;
      destoryCartNum_ = value;
    }
  }
  /// <summary>Gets whether the "destoryCartNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasDestoryCartNum {
    get { return (_hasBits0 & 1024) != 0; }
  }
  /// <summary>Clears the value of the "destoryCartNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearDestoryCartNum() {
    _hasBits0 &= ~1024;
  }

  /// <summary>Field number for the "pointId" field.</summary>
  public const int PointIdFieldNumber = 120;
  private readonly static int PointIdDefaultValue = 0;

  private int pointId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int PointId {
    // Bit 2048 guards this value; it is an int32 field.
    get { if ((_hasBits0 & 2048) != 0) { return pointId_; } else { return PointIdDefaultValue; } }
    set {
      _hasBits0 |= 2048;
      pointId_ = value;
    }
  }
  /// <summary>Gets whether the "pointId" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPointId {
    get { return (_hasBits0 & 2048) != 0; }
  }
  /// <summary>Clears the value of the "pointId" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPointId() {
    _hasBits0 &= ~2048;
  }

  /// <summary>Field number for the "lostNum" field.</summary>
  public const int LostNumFieldNumber = 130;
  private readonly static long LostNumDefaultValue = 0L;

  private long lostNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long LostNum {
    // Bit 4096 guards this value; it is an int64 field again.
    get { if ((_hasBits0 & 4096) != 0) { return lostNum_; } else { return LostNumDefaultValue; } }
    set {
      _hasBits0 |= 4096;
      lostNum_ = value;
    }
  }
  /// <summary>Gets whether the "lostNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasLostNum {
    get { return (_hasBits0 & 4096) != 0; }
  }
  /// <summary>Clears the value of the "lostNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearLostNum() {
    _hasBits0 &= ~4096;
  }

  /// <summary>Field number for the "pickNum" field.</summary>
  public const int PickNumFieldNumber = 140;
  private readonly static long PickNumDefaultValue = 0L;

  private long pickNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public long PickNum {
    // Bit 8192 guards this value.
    get { if ((_hasBits0 & 8192) != 0) { return pickNum_; } else { return PickNumDefaultValue; } }
    set {
      _hasBits0 |= 8192;
      pickNum_ = value;
    }
  }
  /// <summary>Gets whether the "pickNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasPickNum {
    get { return (_hasBits0 & 8192) != 0; }
  }
  /// <summary>Clears the value of the "pickNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearPickNum() {
    _hasBits0 &= ~8192;
  }

  /// <summary>Field number for the "guildName" field.</summary>
  public const int GuildNameFieldNumber = 150;
  /// <summary>
  /// Value the getter substitutes while no name is stored.
  /// </summary>
  private readonly static string GuildNameDefaultValue = "";

  private string guildName_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string GuildName {
    // Presence here is the null-ness of guildName_ rather than a mask bit, and the getter
    // substitutes the default so callers never receive null.
    get { return guildName_ ?? GuildNameDefaultValue; }
    set {
      // CheckNotNull throws ArgumentNullException on null. To unset the name, call ClearGuildName
      // instead of assigning null.
      guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "guildName" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasGuildName {
    // Any stored string counts as present, including one with no characters, so such a name is
    // still written on the wire.
    get { return guildName_ != null; }
  }
  /// <summary>Clears the value of the "guildName" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearGuildName() {
    // Resetting to null both hides the name and drops it from equality input, hashing, writing and
    // sizing.
    guildName_ = null;
  }

  /// <summary>Field number for the "headIcon" field.</summary>
  public const int HeadIconFieldNumber = 160;
  /// <summary>
  /// Null means absent. There is no Has or Clear member, so callers test HeadIcon for null and
  /// assign null to remove it.
  /// </summary>
  private global::Romsg.TerritoryWarsEscortGuildPlayInfoIncrement.Types.headIconFieldIncrement headIcon_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Romsg.TerritoryWarsEscortGuildPlayInfoIncrement.Types.headIconFieldIncrement HeadIcon {
    get { return headIcon_; }
    set {
      // Accepts null without a check, which simply marks the icon absent; a non-null value is
      // stored by reference, not copied.
      headIcon_ = value;
    }
  }

  /// <summary>Field number for the "startAdvancedCartNum" field.</summary>
  public const int StartAdvancedCartNumFieldNumber = 170;
  private readonly static int StartAdvancedCartNumDefaultValue = 0;

  private int startAdvancedCartNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int StartAdvancedCartNum {
    // Bit 16384 guards this value.
    get { if ((_hasBits0 & 16384) != 0) { return startAdvancedCartNum_; } else { return StartAdvancedCartNumDefaultValue; } }
    set {
      _hasBits0 |= 16384;
      startAdvancedCartNum_ = value;
    }
  }
  /// <summary>Gets whether the "startAdvancedCartNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasStartAdvancedCartNum {
    get { return (_hasBits0 & 16384) != 0; }
  }
  /// <summary>Clears the value of the "startAdvancedCartNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearStartAdvancedCartNum() {
    _hasBits0 &= ~16384;
  }

  /// <summary>Field number for the "transportAdvancedCartNum" field.</summary>
  public const int TransportAdvancedCartNumFieldNumber = 180;
  private readonly static int TransportAdvancedCartNumDefaultValue = 0;

  private int transportAdvancedCartNum_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int TransportAdvancedCartNum {
    // Bit 32768 guards this value, the highest bit in use.
    get { if ((_hasBits0 & 32768) != 0) { return transportAdvancedCartNum_; } else { return TransportAdvancedCartNumDefaultValue; } }
    set {
      _hasBits0 |= 32768;
      transportAdvancedCartNum_ = value;
    }
  }
  /// <summary>Gets whether the "transportAdvancedCartNum" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool HasTransportAdvancedCartNum {
    get { return (_hasBits0 & 32768) != 0; }
  }
  /// <summary>Clears the value of the "transportAdvancedCartNum" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearTransportAdvancedCartNum() {
    _hasBits0 &= ~32768;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    // The as-cast yields null for any other type, which the typed overload below turns into false.
    return Equals(other as TerritoryWarsEscortGuildPlayInfoIncrement);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(TerritoryWarsEscortGuildPlayInfoIncrement other) {
    // A null argument can never equal an existing instance.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    // Comparing an instance with itself short-circuits before any field is read.
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields are compared through their getters, so an unset field and one set to its default
    // compare as equal here; the presence bits themselves are not compared.
    if (GuildId != other.GuildId) return false;
    if (IsBuyer != other.IsBuyer) return false;
    if (BuyNum != other.BuyNum) return false;
    if (SellNum != other.SellNum) return false;
    if (StartPlayTime != other.StartPlayTime) return false;
    if (TransportNum != other.TransportNum) return false;
    if (RobNum != other.RobNum) return false;
    if (ToTransportNum != other.ToTransportNum) return false;
    if (StartCartNum != other.StartCartNum) return false;
    if (TransportCartNum != other.TransportCartNum) return false;
    if (DestoryCartNum != other.DestoryCartNum) return false;
    if (PointId != other.PointId) return false;
    if (LostNum != other.LostNum) return false;
    if (PickNum != other.PickNum) return false;
    // String == compares characters ordinally. An absent name reads as the default, so it matches
    // a name set to that same default.
    if (GuildName != other.GuildName) return false;
    // object.Equals returns true when both icons are null, false when only one is, and otherwise
    // uses the nested type's Equals.
    if (!object.Equals(HeadIcon, other.HeadIcon)) return false;
    if (StartAdvancedCartNum != other.StartAdvancedCartNum) return false;
    if (TransportAdvancedCartNum != other.TransportAdvancedCartNum) return false;
    // Unknown-field sets take part in equality; two null sets are equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each present field, so the order of the steps does not
    // affect the result. Example: with only GuildId = 3 set, long 3 hashes to 3, and 1 ^ 3 = 2.
    int hash = 1;
    if (HasGuildId) hash ^= GuildId.GetHashCode();
    if (HasIsBuyer) hash ^= IsBuyer.GetHashCode();
    if (HasBuyNum) hash ^= BuyNum.GetHashCode();
    if (HasSellNum) hash ^= SellNum.GetHashCode();
    if (HasStartPlayTime) hash ^= StartPlayTime.GetHashCode();
    if (HasTransportNum) hash ^= TransportNum.GetHashCode();
    if (HasRobNum) hash ^= RobNum.GetHashCode();
    if (HasToTransportNum) hash ^= ToTransportNum.GetHashCode();
    if (HasStartCartNum) hash ^= StartCartNum.GetHashCode();
    if (HasTransportCartNum) hash ^= TransportCartNum.GetHashCode();
    if (HasDestoryCartNum) hash ^= DestoryCartNum.GetHashCode();
    if (HasPointId) hash ^= PointId.GetHashCode();
    if (HasLostNum) hash ^= LostNum.GetHashCode();
    if (HasPickNum) hash ^= PickNum.GetHashCode();
    // Uses the string's own hash, which the .NET runtime may vary between processes, so the value
    // should not be persisted.
    if (HasGuildName) hash ^= GuildName.GetHashCode();
    // The nested icon's hash mixes in its one-of case, so an icon with nothing selected still
    // changes this hash.
    if (headIcon_ != null) hash ^= HeadIcon.GetHashCode();
    if (HasStartAdvancedCartNum) hash ^= StartAdvancedCartNum.GetHashCode();
    if (HasTransportAdvancedCartNum) hash ^= TransportAdvancedCartNum.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Renders the message as JSON text for debugging; the DebuggerDisplay attribute on the class
    // relies on this.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage routes into InternalWriteTo below through the IBufferMessage interface.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is the varint of field number times 8 plus wire type. Field 10 with varint type 0
    // gives 80, which fits in one byte.
    if (HasGuildId) {
      output.WriteRawTag(80);
      output.WriteInt64(GuildId);
    }
    if (HasIsBuyer) {
      // Field 20 gives 160, which needs two varint bytes: 160 & 127 = 32 plus the continuation bit
      // 128 gives 160, then 160 >> 7 = 1.
      output.WriteRawTag(160, 1);
      output.WriteBool(IsBuyer);
    }
    if (HasBuyNum) {
      // Field 30 gives 240: 240 & 127 = 112, plus 128 gives 240, then 240 >> 7 = 1.
      output.WriteRawTag(240, 1);
      output.WriteInt64(BuyNum);
    }
    if (HasSellNum) {
      // Field 40 gives 320: 320 & 127 = 64, plus 128 gives 192, then 320 >> 7 = 2.
      output.WriteRawTag(192, 2);
      output.WriteInt64(SellNum);
    }
    if (HasStartPlayTime) {
      // Field 50 gives 400, which encodes as 144 then 3.
      output.WriteRawTag(144, 3);
      output.WriteInt64(StartPlayTime);
    }
    if (HasTransportNum) {
      output.WriteRawTag(224, 3);
      output.WriteInt64(TransportNum);
    }
    if (HasRobNum) {
      output.WriteRawTag(176, 4);
      output.WriteInt64(RobNum);
    }
    if (HasToTransportNum) {
      output.WriteRawTag(128, 5);
      output.WriteInt64(ToTransportNum);
    }
    if (HasStartCartNum) {
      output.WriteRawTag(208, 5);
      output.WriteInt32(StartCartNum);
    }
    if (HasTransportCartNum) {
      output.WriteRawTag(160, 6);
      output.WriteInt32(TransportCartNum);
    }
    if (HasDestoryCartNum) {
      output.WriteRawTag(240, 6);
      output.WriteInt32(DestoryCartNum);
    }
    if (HasPointId) {
      output.WriteRawTag(192, 7);
      output.WriteInt32(PointId);
    }
    if (HasLostNum) {
      // Field 130 gives 1040: 1040 & 127 = 16, plus 128 gives 144, then 1040 >> 7 = 8.
      output.WriteRawTag(144, 8);
      output.WriteInt64(LostNum);
    }
    if (HasPickNum) {
      output.WriteRawTag(224, 8);
      output.WriteInt64(PickNum);
    }
    if (HasGuildName) {
      // Field 150 uses wire type 2 (length-delimited): 150 * 8 + 2 = 1202, so 1202 & 127 = 50 plus
      // 128 gives 178, then 1202 >> 7 = 9.
      output.WriteRawTag(178, 9);
      output.WriteString(GuildName);
    }
    if (headIcon_ != null) {
      // Field 160 with wire type 2 gives 1282, encoded as 130 then 10. WriteMessage then writes
      // the nested size followed by the nested fields.
      output.WriteRawTag(130, 10);
      output.WriteMessage(HeadIcon);
    }
    if (HasStartAdvancedCartNum) {
      // Field 170 gives 1360: 1360 & 127 = 80, plus 128 gives 208, then 10.
      output.WriteRawTag(208, 10);
      output.WriteInt32(StartAdvancedCartNum);
    }
    if (HasTransportAdvancedCartNum) {
      // Field 180 gives 1440: 1440 & 127 = 32, plus 128 gives 160, then 11.
      output.WriteRawTag(160, 11);
      output.WriteInt32(TransportAdvancedCartNum);
    }
    if (_unknownFields != null) {
      // Unknown fields come last, after every known field, in the order in which they were read.
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Must add up exactly the bytes InternalWriteTo emits, one term for each guarded block there,
    // or length prefixes computed from it will not match the data.
    int size = 0;
    if (HasGuildId) {
      // Field 10's tag takes one byte. ComputeInt64Size counts the varint, so a negative value
      // costs ten bytes.
      size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildId);
    }
    if (HasIsBuyer) {
      // A bool is a two-byte tag plus one value byte, so a present IsBuyer always adds exactly 3.
      size += 2 + 1;
    }
    if (HasBuyNum) {
      // Each field number from 20 to 180 gives a tag between 160 and 1442, below 16384, so every
      // such tag takes two varint bytes.
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(BuyNum);
    }
    if (HasSellNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(SellNum);
    }
    if (HasStartPlayTime) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(StartPlayTime);
    }
    if (HasTransportNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(TransportNum);
    }
    if (HasRobNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(RobNum);
    }
    if (HasToTransportNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(ToTransportNum);
    }
    if (HasStartCartNum) {
      // Int32 sizing also counts ten bytes for a negative value, matching what WriteInt32 emits.
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(StartCartNum);
    }
    if (HasTransportCartNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(TransportCartNum);
    }
    if (HasDestoryCartNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(DestoryCartNum);
    }
    if (HasPointId) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(PointId);
    }
    if (HasLostNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(LostNum);
    }
    if (HasPickNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt64Size(PickNum);
    }
    if (HasGuildName) {
      // ComputeStringSize counts the length prefix plus the UTF-8 byte count, not the number of
      // characters.
      size += 2 + pb::CodedOutputStream.ComputeStringSize(GuildName);
    }
    if (headIcon_ != null) {
      // ComputeMessageSize adds the nested CalculateSize result and the varint length of that
      // size.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(HeadIcon);
    }
    if (HasStartAdvancedCartNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(StartAdvancedCartNum);
    }
    if (HasTransportAdvancedCartNum) {
      size += 2 + pb::CodedOutputStream.ComputeInt32Size(TransportAdvancedCartNum);
    }
    if (_unknownFields != null) {
      // Unknown fields add their own byte count, matching the final step of the writer.
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Fields present in other overwrite this instance; absent ones leave this instance as it was. A
  /// null argument is a no-op.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(TerritoryWarsEscortGuildPlayInfoIncrement other) {
    if (other == null) {
      return;
    }
    if (other.HasGuildId) {
      // Each assignment goes through the setter, which also sets this instance's presence bit.
      GuildId = other.GuildId;
    }
    if (other.HasIsBuyer) {
      IsBuyer = other.IsBuyer;
    }
    if (other.HasBuyNum) {
      BuyNum = other.BuyNum;
    }
    if (other.HasSellNum) {
      SellNum = other.SellNum;
    }
    if (other.HasStartPlayTime) {
      StartPlayTime = other.StartPlayTime;
    }
    if (other.HasTransportNum) {
      TransportNum = other.TransportNum;
    }
    if (other.HasRobNum) {
      RobNum = other.RobNum;
    }
    if (other.HasToTransportNum) {
      ToTransportNum = other.ToTransportNum;
    }
    if (other.HasStartCartNum) {
      StartCartNum = other.StartCartNum;
    }
    if (other.HasTransportCartNum) {
      TransportCartNum = other.TransportCartNum;
    }
    if (other.HasDestoryCartNum) {
      DestoryCartNum = other.DestoryCartNum;
    }
    if (other.HasPointId) {
      PointId = other.PointId;
    }
    if (other.HasLostNum) {
      LostNum = other.LostNum;
    }
    if (other.HasPickNum) {
      PickNum = other.PickNum;
    }
    if (other.HasGuildName) {
      // The name is replaced outright, not appended to.
      GuildName = other.GuildName;
    }
    // The icon is merged recursively rather than replaced. An empty target is created first so the
    // nested one-of rules decide the outcome.
    if (other.headIcon_ != null) {
      if (headIcon_ == null) {
        HeadIcon = new global::Romsg.TerritoryWarsEscortGuildPlayInfoIncrement.Types.headIconFieldIncrement();
      }
      // If the two icons hold different one-of cases, the nested MergeFrom replaces this one's
      // case with other's.
      HeadIcon.MergeFrom(other.HeadIcon);
    }
    if (other.HasStartAdvancedCartNum) {
      StartAdvancedCartNum = other.StartAdvancedCartNum;
    }
    if (other.HasTransportAdvancedCartNum) {
      TransportAdvancedCartNum = other.TransportAdvancedCartNum;
    }
    // Appends other's unknown fields to this instance's set, creating the set when this one has
    // none.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives InternalMergeFrom below. Existing values stay unless the input
    // overrides them, so parsing into a used instance merges rather than resets.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, or at the end of the current length limit when
    // this message is nested, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
    // Wire type 4 marks the end of a group. Returning here hands control back to a caller reading
    // an enclosing group.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    // The switch keys on the full tag, field number and wire type together, so a known field sent
    // with another wire type falls to default and is kept as unknown. Example: field 10 sent
    // length-delimited arrives as 82, not 80.
    switch(tag) {
          default:
            // MergeFieldFrom reads and stores the whole field, so parsing can continue past fields
            // this type does not know.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // If field 10 appears more than once, the setter keeps the last value read.
            GuildId = input.ReadInt64();
            break;
          }
          case 160: {
            IsBuyer = input.ReadBool();
            break;
          }
          case 240: {
            BuyNum = input.ReadInt64();
            break;
          }
          // 320 is field 40 with varint type: 40 * 8 + 0.
          case 320: {
            SellNum = input.ReadInt64();
            break;
          }
          case 400: {
            StartPlayTime = input.ReadInt64();
            break;
          }
          case 480: {
            TransportNum = input.ReadInt64();
            break;
          }
          case 560: {
            RobNum = input.ReadInt64();
            break;
          }
          case 640: {
            ToTransportNum = input.ReadInt64();
            break;
          }
          // 720 is field 90 with varint type; this one is read as int32.
          case 720: {
            StartCartNum = input.ReadInt32();
            break;
          }
          case 800: {
            TransportCartNum = input.ReadInt32();
            break;
          }
          case 880: {
            DestoryCartNum = input.ReadInt32();
            break;
          }
          case 960: {
            PointId = input.ReadInt32();
            break;
          }
          case 1040: {
            LostNum = input.ReadInt64();
            break;
          }
          case 1120: {
            PickNum = input.ReadInt64();
            break;
          }
          // 1202 is field 150 with wire type 2; ReadString decodes UTF-8 of the prefixed length.
          case 1202: {
            GuildName = input.ReadString();
            break;
          }
          // Repeated occurrences of field 160 merge into the same icon rather than replacing it,
          // because the instance is created only when none exists yet.
          case 1282: {
            if (headIcon_ == null) {
              HeadIcon = new global::Romsg.TerritoryWarsEscortGuildPlayInfoIncrement.Types.headIconFieldIncrement();
            }
            // ReadMessage reads the length prefix, limits input to it and parses the nested fields
            // into the existing icon.
            input.ReadMessage(HeadIcon);
            break;
          }
          case 1360: {
            // 1360 is field 170 with varint type.
            StartAdvancedCartNum = input.ReadInt32();
            break;
          }
          case 1440: {
            // 1440 is field 180 with varint type, the highest tag this switch knows.
            TransportAdvancedCartNum = input.ReadInt32();
            break;
          }
        }
    }
  }

  #region Nested types
  /// <summary>Container for nested types declared in the TerritoryWarsEscortGuildPlayInfoIncrement message type.</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static class Types {
    /// <summary>
    /// Wrapper around a one-of: value_ holds at most one of All or Inc, and valueCase_ records
    /// which. Every accessor, comparison, writer and merge below switches on that case.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class headIconFieldIncrement : pb::IMessage<headIconFieldIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// Shared parser whose factory gives an instance with case None.
      /// </summary>
      private static readonly pb::MessageParser<headIconFieldIncrement> _parser = new pb::MessageParser<headIconFieldIncrement>(() => new headIconFieldIncrement());
      /// <summary>
      /// Null until a tag outside fields 1 and 2 is parsed.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<headIconFieldIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // This type is entry 0 among the outer message's nested types.
        get { return global::Romsg.TerritoryWarsEscortGuildPlayInfoIncrement.Descriptor.NestedTypes[0]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public headIconFieldIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public headIconFieldIncrement(headIconFieldIncrement other) : this() {
        // Only the active case is cloned; with None nothing is copied, and the new instance stays
        // at None.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            All = other.All.Clone();
            break;
          case ValueOneofCase.Inc:
            Inc = other.Inc.Clone();
            break;
        }

        // Unknown fields are cloned as in the outer copy constructor.
        _unknownFields = other._unknownFields != null ? pb::UnknownFieldSet.Clone(other._unknownFields) : null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public headIconFieldIncrement Clone() {
        // Deep copy through the copy constructor above.
        return new headIconFieldIncrement(this);
      }

      /// <summary>Field number for the "all" field.</summary>
      public const int AllFieldNumber = 1;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.GuildHeadIcon All {
        // The cast is guarded by the case check, so the getter returns null instead of throwing
        // when Inc is active.
        get { return valueCase_ == ValueOneofCase.All ? (global::Romsg.GuildHeadIcon) value_ : null; }
        set {
          // Assigning All replaces any Inc in the shared slot, and assigning null resets the case
          // to None. Example: with Inc set, All = x makes Inc return null.
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.All;
        }
      }

      /// <summary>Field number for the "inc" field.</summary>
      public const int IncFieldNumber = 2;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public global::Romsg.GuildHeadIconIncrement Inc {
        // The cast runs only when the case is Inc; otherwise the getter yields null.
        get { return valueCase_ == ValueOneofCase.Inc ? (global::Romsg.GuildHeadIconIncrement) value_ : null; }
        set {
          // Shares value_ with All, so setting Inc discards any All; null resets the case to None.
          value_ = value;
          valueCase_ = value == null ? ValueOneofCase.None : ValueOneofCase.Inc;
        }
      }

      /// <summary>
      /// Holds a GuildHeadIcon or a GuildHeadIconIncrement, or null; its type always matches
      /// valueCase_ because both setters write the two fields together.
      /// </summary>
      private object value_;

      /// <summary>Enum of possible cases for the "value" oneof.</summary>
      public enum ValueOneofCase {
        None = 0,
        All = 1,
        Inc = 2,
      }
      /// <summary>
      /// Starts at None, so a fresh instance has neither value.
      /// </summary>
      private ValueOneofCase valueCase_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public ValueOneofCase ValueCase {
        get { return valueCase_; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearValue() {
        // Resets the case and drops the stored object together, keeping the two consistent.
        valueCase_ = ValueOneofCase.None;
        value_ = null;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        // A non-matching type becomes null, and the typed overload returns false for it.
        return Equals(other as headIconFieldIncrement);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(headIconFieldIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Both accessors are compared, and each yields null unless its case is active, so only the
        // active value really takes part.
        if (!object.Equals(All, other.All)) return false;
        if (!object.Equals(Inc, other.Inc)) return false;
        // The case check separates two instances that both hold nothing from instances whose
        // active values differ.
        if (ValueCase != other.ValueCase) return false;
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        int hash = 1;
        // Only the active value's hash is mixed in, since the other accessor would be null.
        if (valueCase_ == ValueOneofCase.All) hash ^= All.GetHashCode();
        if (valueCase_ == ValueOneofCase.Inc) hash ^= Inc.GetHashCode();
        // Mixing in the case number separates the cases. Example: None with no unknown fields
        // gives 1 ^ 0 = 1.
        hash ^= (int) valueCase_;
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        output.WriteRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // The single case value lets at most one of these two blocks run, so the output never
        // holds both fields.
        if (valueCase_ == ValueOneofCase.All) {
          // 10 is field 1 with wire type 2, and 18 below is field 2 with wire type 2; each fits in
          // one byte.
          output.WriteRawTag(10);
          output.WriteMessage(All);
        }
        if (valueCase_ == ValueOneofCase.Inc) {
          output.WriteRawTag(18);
          output.WriteMessage(Inc);
        }
        if (_unknownFields != null) {
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        // Mirrors the writer: a one-byte tag plus the length-prefixed nested size for whichever
        // case is active.
        int size = 0;
        if (valueCase_ == ValueOneofCase.All) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(All);
        }
        if (valueCase_ == ValueOneofCase.Inc) {
          size += 1 + pb::CodedOutputStream.ComputeMessageSize(Inc);
        }
        if (_unknownFields != null) {
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(headIconFieldIncrement other) {
        // A null argument leaves this instance unchanged.
        if (other == null) {
          return;
        }
        // With None in other, only unknown fields are merged. With a case in other, that case wins
        // here.
        switch (other.ValueCase) {
          case ValueOneofCase.All:
            // If this instance holds Inc, All reads null, so a fresh All is created and assigned,
            // which discards the Inc; with the same case the existing value is merged in place.
            if (All == null) {
              All = new global::Romsg.GuildHeadIcon();
            }
            All.MergeFrom(other.All);
            break;
          case ValueOneofCase.Inc:
            // The mirror case: a current All is discarded in favour of a fresh Inc.
            if (Inc == null) {
              Inc = new global::Romsg.GuildHeadIconIncrement();
            }
            Inc.MergeFrom(other.Inc);
            break;
        }

        // Unknown fields are appended as in the outer MergeFrom.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        // ReadRawMessage drives InternalMergeFrom below.
        input.ReadRawMessage(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // Reading stops at 0, which marks the end of input or the end of the length limit set by
        // the outer ReadMessage.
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
              // Each occurrence builds a fresh object, pre-merged with the current All only when
              // All is already active. So a repeated field 1 accumulates, while field 1 after
              // field 2 replaces the Inc.
              global::Romsg.GuildHeadIcon subBuilder = new global::Romsg.GuildHeadIcon();
              if (valueCase_ == ValueOneofCase.All) {
                subBuilder.MergeFrom(All);
              }
              input.ReadMessage(subBuilder);
              // Assigning through the setter switches the case to All and drops any previous
              // object.
              All = subBuilder;
              break;
            }
            case 18: {
              // Same approach for field 2: an existing Inc is carried forward, and any All is
              // discarded.
              global::Romsg.GuildHeadIconIncrement subBuilder = new global::Romsg.GuildHeadIconIncrement();
              if (valueCase_ == ValueOneofCase.Inc) {
                subBuilder.MergeFrom(Inc);
              }
              input.ReadMessage(subBuilder);
              // Sets the case to Inc; if a later field 1 arrives, the next loop pass replaces this
              // value.
              Inc = subBuilder;
              break;
            }
          }
        }
      }

    }

  }
  #endregion

}

#endregion Messages

}

#endregion Designer generated code
