/*
 * Holds a protocol buffers message with thirteen optional scalar fields, one string and twelve
 * integers, and tracks whether each field is present. It reads and writes itself in the protobuf
 * wire format. Presence of the integer fields lives in the bit mask _hasBits0, and presence of
 * Name lives in whether name_ is null. Getters return zero or an empty string when a field is
 * absent. Parsing enters through Parser or MergeFrom(CodedInputStream) and ends in
 * InternalMergeFrom, while writing enters through WriteTo and ends in InternalWriteTo.
 * CalculateSize has to count exactly the bytes InternalWriteTo emits, and tags the parser does not
 * recognise are kept in _unknownFields and written back after the known fields.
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
    /// Implementing IBufferMessage lets the protobuf runtime call InternalWriteTo and
    /// InternalMergeFrom with span-based contexts. The public stream methods WriteTo and
    /// MergeFrom(CodedInputStream) only hand off to those two members.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class DBEnterGuildAppyInfoIncrement : pb::IMessage<DBEnterGuildAppyInfoIncrement>
        , pb::IBufferMessage
    {
      /// <summary>
      /// The factory gives the parser a new empty instance for every parse, and the input is then
      /// merged into it. Parsed messages therefore start with every presence bit clear and no
      /// unknown fields.
      /// </summary>
      static readonly pb::MessageParser<DBEnterGuildAppyInfoIncrement> _parser = new pb::MessageParser<DBEnterGuildAppyInfoIncrement>(() => new DBEnterGuildAppyInfoIncrement());
      /// <summary>
      /// Stays null until an unrecognised tag is parsed or merged in. Every member that reads it
      /// treats null as having no unknown fields.
      /// </summary>
      private pb::UnknownFieldSet _unknownFields;
      /// <summary>
      /// Holds one presence bit per integer field, from value 1 for PlayerID through 2048 for
      /// BornAreaId, so only the low twelve bits are used. Name is not tracked here.
      /// </summary>
      private int _hasBits0;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pb::MessageParser<DBEnterGuildAppyInfoIncrement> Parser { get { return _parser; } }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public static pbr::MessageDescriptor Descriptor {
        // Index 1 is this message's position in the descriptor held by MGGuildIncrementReflection.
        // Reflection and JSON formatting look the message up through this index.
        get { return global::Romsg.MGGuildIncrementReflection.Descriptor.MessageTypes[1]; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      pbr::MessageDescriptor pb::IMessage.Descriptor {
        get { return Descriptor; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public DBEnterGuildAppyInfoIncrement() {
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public DBEnterGuildAppyInfoIncrement(DBEnterGuildAppyInfoIncrement other) : this() {
        // Copying the mask keeps presence exact, so the copy reports the same Has values even for
        // fields that were explicitly set to zero.
        _hasBits0 = other._hasBits0;
        playerID_ = other.playerID_;
        // Strings are immutable, so sharing the reference is enough. A null name_ stays null, so
        // HasName is false on the copy as well.
        name_ = other.name_;
        level_ = other.level_;
        title_ = other.title_;
        fightPower_ = other.fightPower_;
        applyTime_ = other.applyTime_;
        historyContribute_ = other.historyContribute_;
        career_ = other.career_;
        lastContributeGuildID_ = other.lastContributeGuildID_;
        lastShowCatShopDay_ = other.lastShowCatShopDay_;
        baseActivity_ = other.baseActivity_;
        createAccountTime_ = other.createAccountTime_;
        bornAreaId_ = other.bornAreaId_;
        // The copy gets its own unknown-field set rather than a shared reference, so merging more
        // unknown fields into the clone does not affect the source.
        _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public DBEnterGuildAppyInfoIncrement Clone() {
        // Produces an independent message with the same values, presence bits and unknown fields,
        // using the copy constructor.
        return new DBEnterGuildAppyInfoIncrement(this);
      }

      /// <summary>Field number for the "PlayerID" field.</summary>
      public const int PlayerIDFieldNumber = 10;
      /// <summary>
      /// PlayerID returns this value while bit value 1 of _hasBits0 is clear.
      /// </summary>
      private readonly static long PlayerIDDefaultValue = 0L;

      private long playerID_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long PlayerID {
        // The getter checks the bit, not the backing field, so a stale value left behind by
        // ClearPlayerID is never returned.
        get { if ((_hasBits0 & 1) != 0) { return playerID_; } else { return PlayerIDDefaultValue; } }
        set {
          // Any assignment, including 0, marks the field present. A present field is written to
          // the wire and hashed even when it equals the default.
          _hasBits0 |= 1;
          playerID_ = value;
        }
      }
      /// <summary>Gets whether the "PlayerID" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasPlayerID {
        get { return (_hasBits0 & 1) != 0; }
      }
      /// <summary>Clears the value of the "PlayerID" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearPlayerID() {
        // Only the presence bit is dropped and playerID_ keeps its old value. Getter, writer, hash
        // and merge all check the bit first, so the leftover value stays hidden.
        _hasBits0 &= ~1;
      }

      /// <summary>Field number for the "Name" field.</summary>
      public const int NameFieldNumber = 20;
      private readonly static string NameDefaultValue = "";

      private string name_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public string Name {
        // Absent is represented by null, and the getter turns that into an empty string, so
        // callers never receive null.
        get { return name_ ?? NameDefaultValue; }
        set {
          // A null assignment throws ArgumentNullException, so ClearName is the only way to make
          // the field absent again. An empty string is accepted and counts as present.
          name_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        }
      }
      /// <summary>Gets whether the "Name" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasName {
        // Name presence depends only on the reference being non-null, so HasName is true after
        // assigning an empty string.
        get { return name_ != null; }
      }
      /// <summary>Clears the value of the "Name" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearName() {
        // Returns the field to absent, so it is skipped by InternalWriteTo, CalculateSize and
        // GetHashCode.
        name_ = null;
      }

      /// <summary>Field number for the "Level" field.</summary>
      public const int LevelFieldNumber = 30;
      private readonly static long LevelDefaultValue = 0L;

      private long level_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long Level {
        // Level uses bit value 2. Each later integer field takes the next power of two, up to 2048
        // for BornAreaId.
        get { if ((_hasBits0 & 2) != 0) { return level_; } else { return LevelDefaultValue; } }
        set {
          _hasBits0 |= 2;
          level_ = value;
        }
      }
      /// <summary>Gets whether the "Level" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasLevel {
        get { return (_hasBits0 & 2) != 0; }
      }
      /// <summary>Clears the value of the "Level" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearLevel() {
        _hasBits0 &= ~2;
      }

      /// <summary>Field number for the "Title" field.</summary>
      public const int TitleFieldNumber = 40;
      private readonly static long TitleDefaultValue = 0L;

      private long title_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long Title {
        // Title uses bit value 4, so with PlayerID and Level also set the mask reads 1 + 2 + 4 =
        // 7.
        get { if ((_hasBits0 & 4) != 0) { return title_; } else { return TitleDefaultValue; } }
        set {
          _hasBits0 |= 4;
          title_ = value;
        }
      }
      /// <summary>Gets whether the "Title" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasTitle {
        get { return (_hasBits0 & 4) != 0; }
      }
      /// <summary>Clears the value of the "Title" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearTitle() {
        _hasBits0 &= ~4;
      }

      /// <summary>Field number for the "FightPower" field.</summary>
      public const int FightPowerFieldNumber = 50;
      private readonly static long FightPowerDefaultValue = 0L;

      private long fightPower_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long FightPower {
        get { if ((_hasBits0 & 8) != 0) { return fightPower_; } else { return FightPowerDefaultValue; } }
        set {
          _hasBits0 |= 8;
          fightPower_ = value;
        }
      }
      /// <summary>Gets whether the "FightPower" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasFightPower {
        get { return (_hasBits0 & 8) != 0; }
      }
      /// <summary>Clears the value of the "FightPower" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearFightPower() {
        _hasBits0 &= ~8;
      }

      /// <summary>Field number for the "ApplyTime" field.</summary>
      public const int ApplyTimeFieldNumber = 60;
      private readonly static long ApplyTimeDefaultValue = 0L;

      private long applyTime_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long ApplyTime {
        // ApplyTime uses bit value 16. Its setter and its clear method touch only that bit and
        // leave the other fields' presence alone.
        get { if ((_hasBits0 & 16) != 0) { return applyTime_; } else { return ApplyTimeDefaultValue; } }
        set {
          _hasBits0 |= 16;
          applyTime_ = value;
        }
      }
      /// <summary>Gets whether the "ApplyTime" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasApplyTime {
        get { return (_hasBits0 & 16) != 0; }
      }
      /// <summary>Clears the value of the "ApplyTime" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearApplyTime() {
        _hasBits0 &= ~16;
      }

      /// <summary>Field number for the "HistoryContribute" field.</summary>
      public const int HistoryContributeFieldNumber = 70;
      private readonly static long HistoryContributeDefaultValue = 0L;

      private long historyContribute_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long HistoryContribute {
        get { if ((_hasBits0 & 32) != 0) { return historyContribute_; } else { return HistoryContributeDefaultValue; } }
        set {
          _hasBits0 |= 32;
          historyContribute_ = value;
        }
      }
      /// <summary>Gets whether the "HistoryContribute" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasHistoryContribute {
        get { return (_hasBits0 & 32) != 0; }
      }
      /// <summary>Clears the value of the "HistoryContribute" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearHistoryContribute() {
        _hasBits0 &= ~32;
      }

      /// <summary>Field number for the "Career" field.</summary>
      public const int CareerFieldNumber = 80;
      private readonly static long CareerDefaultValue = 0L;

      private long career_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long Career {
        get { if ((_hasBits0 & 64) != 0) { return career_; } else { return CareerDefaultValue; } }
        set {
          _hasBits0 |= 64;
          career_ = value;
        }
      }
      /// <summary>Gets whether the "Career" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasCareer {
        get { return (_hasBits0 & 64) != 0; }
      }
      /// <summary>Clears the value of the "Career" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearCareer() {
        _hasBits0 &= ~64;
      }

      /// <summary>Field number for the "LastContributeGuildID" field.</summary>
      public const int LastContributeGuildIDFieldNumber = 90;
      private readonly static long LastContributeGuildIDDefaultValue = 0L;

      private long lastContributeGuildID_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long LastContributeGuildID {
        // LastContributeGuildID uses bit value 128, the eighth bit of the mask.
        get { if ((_hasBits0 & 128) != 0) { return lastContributeGuildID_; } else { return LastContributeGuildIDDefaultValue; } }
        set {
          _hasBits0 |= 128;
          lastContributeGuildID_ = value;
        }
      }
      /// <summary>Gets whether the "LastContributeGuildID" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasLastContributeGuildID {
        get { return (_hasBits0 & 128) != 0; }
      }
      /// <summary>Clears the value of the "LastContributeGuildID" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearLastContributeGuildID() {
        _hasBits0 &= ~128;
      }

      /// <summary>Field number for the "LastShowCatShopDay" field.</summary>
      public const int LastShowCatShopDayFieldNumber = 100;
      private readonly static long LastShowCatShopDayDefaultValue = 0L;

      private long lastShowCatShopDay_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long LastShowCatShopDay {
        get { if ((_hasBits0 & 256) != 0) { return lastShowCatShopDay_; } else { return LastShowCatShopDayDefaultValue; } }
        set {
          _hasBits0 |= 256;
          lastShowCatShopDay_ = value;
        }
      }
      /// <summary>Gets whether the "LastShowCatShopDay" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasLastShowCatShopDay {
        get { return (_hasBits0 & 256) != 0; }
      }
      /// <summary>Clears the value of the "LastShowCatShopDay" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearLastShowCatShopDay() {
        _hasBits0 &= ~256;
      }

      /// <summary>Field number for the "BaseActivity" field.</summary>
      public const int BaseActivityFieldNumber = 110;
      private readonly static long BaseActivityDefaultValue = 0L;

      private long baseActivity_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long BaseActivity {
        get { if ((_hasBits0 & 512) != 0) { return baseActivity_; } else { return BaseActivityDefaultValue; } }
        set {
          _hasBits0 |= 512;
          baseActivity_ = value;
        }
      }
      /// <summary>Gets whether the "BaseActivity" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasBaseActivity {
        get { return (_hasBits0 & 512) != 0; }
      }
      /// <summary>Clears the value of the "BaseActivity" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearBaseActivity() {
        _hasBits0 &= ~512;
      }

      /// <summary>Field number for the "CreateAccountTime" field.</summary>
      public const int CreateAccountTimeFieldNumber = 120;
      /// <summary>
      /// CreateAccountTime is the only 32-bit field. It is read with ReadInt32, written with
      /// WriteInt32 and sized with ComputeInt32Size, while every other integer field uses the
      /// 64-bit calls.
      /// </summary>
      private readonly static int CreateAccountTimeDefaultValue = 0;

      private int createAccountTime_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CreateAccountTime {
        get { if ((_hasBits0 & 1024) != 0) { return createAccountTime_; } else { return CreateAccountTimeDefaultValue; } }
        set {
          _hasBits0 |= 1024;
          createAccountTime_ = value;
        }
      }
      /// <summary>Gets whether the "CreateAccountTime" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasCreateAccountTime {
        get { return (_hasBits0 & 1024) != 0; }
      }
      /// <summary>Clears the value of the "CreateAccountTime" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearCreateAccountTime() {
        _hasBits0 &= ~1024;
      }

      /// <summary>Field number for the "BornAreaId" field.</summary>
      public const int BornAreaIdFieldNumber = 130;
      private readonly static long BornAreaIdDefaultValue = 0L;

      private long bornAreaId_;
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public long BornAreaId {
        // BornAreaId takes bit value 2048, the highest bit in use.
        get { if ((_hasBits0 & 2048) != 0) { return bornAreaId_; } else { return BornAreaIdDefaultValue; } }
        set {
          _hasBits0 |= 2048;
          bornAreaId_ = value;
        }
      }
      /// <summary>Gets whether the "BornAreaId" field is set</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool HasBornAreaId {
        get { return (_hasBits0 & 2048) != 0; }
      }
      /// <summary>Clears the value of the "BornAreaId" field</summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void ClearBornAreaId() {
        _hasBits0 &= ~2048;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override bool Equals(object other) {
        // The as cast yields null for null or for any other type, and the typed overload then
        // returns false.
        return Equals(other as DBEnterGuildAppyInfoIncrement);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public bool Equals(DBEnterGuildAppyInfoIncrement other) {
        if (ReferenceEquals(other, null)) {
          return false;
        }
        if (ReferenceEquals(other, this)) {
          return true;
        }
        // Comparisons go through the getters, so an absent field and a field explicitly set to its
        // default compare equal. For example, an unset PlayerID and PlayerID = 0 both read 0.
        if (PlayerID != other.PlayerID) return false;
        // String equality compares characters, and an absent Name reads as an empty string, so
        // absent and empty names match.
        if (Name != other.Name) return false;
        if (Level != other.Level) return false;
        if (Title != other.Title) return false;
        if (FightPower != other.FightPower) return false;
        if (ApplyTime != other.ApplyTime) return false;
        if (HistoryContribute != other.HistoryContribute) return false;
        if (Career != other.Career) return false;
        if (LastContributeGuildID != other.LastContributeGuildID) return false;
        if (LastShowCatShopDay != other.LastShowCatShopDay) return false;
        if (BaseActivity != other.BaseActivity) return false;
        if (CreateAccountTime != other.CreateAccountTime) return false;
        if (BornAreaId != other.BornAreaId) return false;
        // Two null unknown-field sets compare equal through the static object Equals, so messages
        // without unknown fields reach true here.
        return Equals(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override int GetHashCode() {
        // Starts at 1 and XORs in only the present fields plus any unknown fields. An empty
        // message therefore hashes to 1.
        int hash = 1;
        if (HasPlayerID) hash ^= PlayerID.GetHashCode();
        if (HasName) hash ^= Name.GetHashCode();
        if (HasLevel) hash ^= Level.GetHashCode();
        if (HasTitle) hash ^= Title.GetHashCode();
        if (HasFightPower) hash ^= FightPower.GetHashCode();
        if (HasApplyTime) hash ^= ApplyTime.GetHashCode();
        if (HasHistoryContribute) hash ^= HistoryContribute.GetHashCode();
        if (HasCareer) hash ^= Career.GetHashCode();
        if (HasLastContributeGuildID) hash ^= LastContributeGuildID.GetHashCode();
        if (HasLastShowCatShopDay) hash ^= LastShowCatShopDay.GetHashCode();
        if (HasBaseActivity) hash ^= BaseActivity.GetHashCode();
        if (HasCreateAccountTime) hash ^= CreateAccountTime.GetHashCode();
        if (HasBornAreaId) hash ^= BornAreaId.GetHashCode();
        if (_unknownFields != null) {
          hash ^= _unknownFields.GetHashCode();
        }
        return hash;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public override string ToString() {
        // Returns the JSON diagnostic form built by the protobuf JsonFormatter, which is also what
        // the debugger display shows.
        return pb::JsonFormatter.ToDiagnosticString(this);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void WriteTo(pb::CodedOutputStream output) {
        // WriteRawMessage ends up calling InternalWriteTo through the IBufferMessage interface.
        output.WriteRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
        // Fields are written in ascending field-number order, and only present ones are emitted.
        // Tag byte 80 is (10 << 3) | 0, meaning field 10 with varint wire type, and it fits in one
        // byte.
        if (HasPlayerID) {
          output.WriteRawTag(80);
          output.WriteInt64(PlayerID);
        }
        if (HasName) {
          // The bytes 162, 1 are the varint of (20 << 3) | 2, which is 162 for a length-delimited
          // field 20. The low seven bits (34) plus the continuation flag (128) give 162, and 162
          // >> 7 gives 1.
          output.WriteRawTag(162, 1);
          output.WriteString(Name);
        }
        if (HasLevel) {
          // The bytes 240, 1 encode tag 240 = 30 << 3, so the low bits 112 plus 128 give 240,
          // followed by 240 >> 7 = 1.
          output.WriteRawTag(240, 1);
          output.WriteInt64(Level);
        }
        if (HasTitle) {
          // The bytes 192, 2 encode tag 320 = 40 << 3, so the low bits 64 plus 128 give 192,
          // followed by 320 >> 7 = 2.
          output.WriteRawTag(192, 2);
          output.WriteInt64(Title);
        }
        if (HasFightPower) {
          output.WriteRawTag(144, 3);
          output.WriteInt64(FightPower);
        }
        if (HasApplyTime) {
          output.WriteRawTag(224, 3);
          output.WriteInt64(ApplyTime);
        }
        if (HasHistoryContribute) {
          output.WriteRawTag(176, 4);
          output.WriteInt64(HistoryContribute);
        }
        if (HasCareer) {
          output.WriteRawTag(128, 5);
          output.WriteInt64(Career);
        }
        if (HasLastContributeGuildID) {
          output.WriteRawTag(208, 5);
          output.WriteInt64(LastContributeGuildID);
        }
        if (HasLastShowCatShopDay) {
          output.WriteRawTag(160, 6);
          output.WriteInt64(LastShowCatShopDay);
        }
        if (HasBaseActivity) {
          output.WriteRawTag(240, 6);
          output.WriteInt64(BaseActivity);
        }
        if (HasCreateAccountTime) {
          output.WriteRawTag(192, 7);
          // Negative values are sign-extended to 64 bits before varint encoding, so a negative
          // CreateAccountTime takes ten bytes after its two tag bytes.
          output.WriteInt32(CreateAccountTime);
        }
        if (HasBornAreaId) {
          // The bytes 144, 8 encode tag 1040 = 130 << 3, so the low bits 16 plus 128 give 144,
          // followed by 1040 >> 7 = 8.
          output.WriteRawTag(144, 8);
          output.WriteInt64(BornAreaId);
        }
        if (_unknownFields != null) {
          // Unknown fields are appended after the known ones. Tags this class does not recognise
          // therefore survive a parse and re-serialise cycle.
          _unknownFields.WriteTo(ref output);
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public int CalculateSize() {
        // Each term must match InternalWriteTo, with tag length first and then payload. An empty
        // message with no unknown fields sizes to 0.
        int size = 0;
        if (HasPlayerID) {
          // The tag here is one byte because 80 < 128. For example, PlayerID = 300 needs a
          // two-byte varint, giving 3 bytes, and any negative value needs ten, giving 11.
          size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayerID);
        }
        if (HasName) {
          // ComputeStringSize counts the length prefix plus the UTF-8 bytes. For example, Name =
          // "abc" gives 1 + 3 = 4, plus the 2 tag bytes for a total of 6.
          size += 2 + pb::CodedOutputStream.ComputeStringSize(Name);
        }
        if (HasLevel) {
          // Every field from number 20 up has a two-byte tag, because its tag value is at least
          // 128.
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(Level);
        }
        if (HasTitle) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(Title);
        }
        if (HasFightPower) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(FightPower);
        }
        if (HasApplyTime) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(ApplyTime);
        }
        if (HasHistoryContribute) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(HistoryContribute);
        }
        if (HasCareer) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(Career);
        }
        if (HasLastContributeGuildID) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(LastContributeGuildID);
        }
        if (HasLastShowCatShopDay) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(LastShowCatShopDay);
        }
        if (HasBaseActivity) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(BaseActivity);
        }
        if (HasCreateAccountTime) {
          // ComputeInt32Size returns 10 for a negative value, which matches the sign-extended
          // bytes WriteInt32 produces.
          size += 2 + pb::CodedOutputStream.ComputeInt32Size(CreateAccountTime);
        }
        if (HasBornAreaId) {
          size += 2 + pb::CodedOutputStream.ComputeInt64Size(BornAreaId);
        }
        if (_unknownFields != null) {
          // Counts the bytes the unknown fields will add when written after the known fields.
          size += _unknownFields.CalculateSize();
        }
        return size;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(DBEnterGuildAppyInfoIncrement other) {
        // Merging null leaves this message unchanged.
        if (other == null) {
          return;
        }
        // Only fields present in the source are copied, and the setters mark them present here
        // too. For example, merging a source holding only Title = 3 into a message with Level = 5
        // yields Level 5 and Title 3.
        if (other.HasPlayerID) {
          PlayerID = other.PlayerID;
        }
        if (other.HasName) {
          // Source values overwrite existing ones, so a present but empty source Name replaces a
          // non-empty local Name.
          Name = other.Name;
        }
        if (other.HasLevel) {
          Level = other.Level;
        }
        if (other.HasTitle) {
          Title = other.Title;
        }
        if (other.HasFightPower) {
          FightPower = other.FightPower;
        }
        if (other.HasApplyTime) {
          ApplyTime = other.ApplyTime;
        }
        if (other.HasHistoryContribute) {
          HistoryContribute = other.HistoryContribute;
        }
        if (other.HasCareer) {
          Career = other.Career;
        }
        if (other.HasLastContributeGuildID) {
          LastContributeGuildID = other.LastContributeGuildID;
        }
        if (other.HasLastShowCatShopDay) {
          LastShowCatShopDay = other.LastShowCatShopDay;
        }
        if (other.HasBaseActivity) {
          BaseActivity = other.BaseActivity;
        }
        if (other.HasCreateAccountTime) {
          CreateAccountTime = other.CreateAccountTime;
        }
        if (other.HasBornAreaId) {
          BornAreaId = other.BornAreaId;
        }
        // Unknown fields from the source are combined into this message's set, which is created if
        // it is still null.
        _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      public void MergeFrom(pb::CodedInputStream input) {
        // ReadRawMessage drives InternalMergeFrom. Input is merged into the current state, so
        // fields missing from the input keep their earlier values.
        input.ReadRawMessage(this);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
      void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
        uint tag;
        // ReadTag returns 0 at the end of the input or the current length limit, which ends the
        // loop.
        while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group. Returning here hands control back to whatever is
        // parsing the enclosing group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        // Case labels are full tag values computed as (field << 3) | wire type, so 240 is field 30
        // as a varint. A known field number arriving with a different wire type matches no case
        // and is stored as unknown.
        switch(tag) {
            default:
              // Stores the unrecognised field, creating the set on first use, so InternalWriteTo
              // can write it back.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            case 80: {
              // If a tag repeats in the input, each read goes through the setter again, so the
              // last value wins.
              PlayerID = input.ReadInt64();
              break;
            }
            case 162: {
              // Reading through the setter marks Name present even when the decoded string is
              // empty.
              Name = input.ReadString();
              break;
            }
            case 240: {
              Level = input.ReadInt64();
              break;
            }
            case 320: {
              Title = input.ReadInt64();
              break;
            }
            case 400: {
              FightPower = input.ReadInt64();
              break;
            }
            case 480: {
              ApplyTime = input.ReadInt64();
              break;
            }
            case 560: {
              HistoryContribute = input.ReadInt64();
              break;
            }
            case 640: {
              Career = input.ReadInt64();
              break;
            }
            case 720: {
              LastContributeGuildID = input.ReadInt64();
              break;
            }
            case 800: {
              LastShowCatShopDay = input.ReadInt64();
              break;
            }
            case 880: {
              BaseActivity = input.ReadInt64();
              break;
            }
            case 960: {
              // ReadInt32 decodes the same varint as a 64-bit read and keeps the low 32 bits. A
              // value written by WriteInt32 therefore comes back unchanged, including negatives.
              CreateAccountTime = input.ReadInt32();
              break;
            }
            case 1040: {
              // BornAreaId is matched by tag 1040, the decoded form of the two bytes 144, 8
              // written by InternalWriteTo.
              BornAreaId = input.ReadInt64();
              break;
            }
          }
        }
      }
      }
#endregion

}

#endregion Designer generated code
