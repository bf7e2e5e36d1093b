/*
 * Defines two protobuf message classes: GuildCustomizeInfo, with thirteen scalar, string and
 * sub-message fields, and AdventureGroupCustomizeInfo, with three. Each class can be cloned,
 * compared, hashed, sized, written and parsed. Writing goes from WriteTo through WriteRawMessage
 * into InternalWriteTo, and reading goes from MergeFrom(CodedInputStream) through ReadRawMessage
 * into InternalMergeFrom. Fields holding their default value (0, "" or a null sub-message) are
 * skipped when writing, sizing, hashing and merging. Tags the switch does not match are kept in
 * _unknownFields and written back out, so they survive a read-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Romsg {

  /// <summary>
  /// Message with thirteen fields numbered 1 to 13; the debugger shows it through ToString, which
  /// renders it as JSON.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class GuildCustomizeInfo : pb::IMessage<GuildCustomizeInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One static parser is shared by every caller, and its factory builds a fresh empty instance
    /// for each message it parses.
    /// </summary>
    private static readonly pb::MessageParser<GuildCustomizeInfo> _parser = new pb::MessageParser<GuildCustomizeInfo>(() => new GuildCustomizeInfo());
    /// <summary>
    /// Holds fields whose tags the parser did not recognise. It stays null until such a field is
    /// read or merged in, and every method that uses it tests for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GuildCustomizeInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 19 in the reflection descriptor's message list; it must stay aligned with the
      // message order of the schema that MGChatReflection was built from.
      get { return global::Romsg.MGChatReflection.Descriptor.MessageTypes[19]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildCustomizeInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildCustomizeInfo(GuildCustomizeInfo other) : this() {
      guildId_ = other.guildId_;
      guildName_ = other.guildName_;
      level_ = other.level_;
      joinLevelLimit_ = other.joinLevelLimit_;
      content_ = other.content_;
      headIcon_ = other.headIcon_ != null ? other.headIcon_.Clone() : null;
      helperCount_ = other.helperCount_;
      helperMaxCount_ = other.helperMaxCount_;
      playerId_ = other.playerId_;
      memberName_ = other.memberName_;
      official_ = other.official_;
      teamId_ = other.teamId_;
      memberName2_ = other.memberName2_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GuildCustomizeInfo Clone() {
      // Returns a deep copy through the copy constructor, including the cloned HeadIcon and
      // unknown fields.
      return new GuildCustomizeInfo(this);
    }

    /// <summary>Field number for the "GuildId" field.</summary>
    public const int GuildIdFieldNumber = 1;
    /// <summary>
    /// Field 1, written as an int64 varint under tag 8, which is (1 &lt;&lt; 3) | 0.
    /// </summary>
    private long guildId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long GuildId {
      get { return guildId_; }
      set {
        guildId_ = value;
      }
    }

    /// <summary>Field number for the "GuildName" field.</summary>
    public const int GuildNameFieldNumber = 2;
    /// <summary>
    /// String fields start as "" rather than null, and the setter rejects null through
    /// CheckNotNull. The Length checks in the hash, write, size and merge code can therefore never
    /// meet a null string.
    /// </summary>
    private string guildName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string GuildName {
      get { return guildName_; }
      set {
        guildName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Level" field.</summary>
    public const int LevelFieldNumber = 3;
    /// <summary>
    /// Field 3, int32 varint under tag 24, which is (3 &lt;&lt; 3) | 0. A negative value still
    /// takes ten bytes on the wire because int32 varints are sign-extended.
    /// </summary>
    private int level_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Level {
      get { return level_; }
      set {
        level_ = value;
      }
    }

    /// <summary>Field number for the "JoinLevelLimit" field.</summary>
    public const int JoinLevelLimitFieldNumber = 4;
    private int joinLevelLimit_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int JoinLevelLimit {
      get { return joinLevelLimit_; }
      set {
        joinLevelLimit_ = value;
      }
    }

    /// <summary>Field number for the "Content" field.</summary>
    public const int ContentFieldNumber = 5;
    private string content_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Content {
      get { return content_; }
      set {
        content_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "HeadIcon" field.</summary>
    public const int HeadIconFieldNumber = 6;
    /// <summary>
    /// Sub-message field 6. Unlike the scalars, null here means "not set", and that null is what
    /// the write, size, hash and merge code test.
    /// </summary>
    private global::Romsg.GuildHeadIcon headIcon_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.GuildHeadIcon HeadIcon {
      get { return headIcon_; }
      set {
        // No null check here, so assigning null clears the field and drops it from the output.
        headIcon_ = value;
      }
    }

    /// <summary>Field number for the "HelperCount" field.</summary>
    public const int HelperCountFieldNumber = 7;
    private int helperCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int HelperCount {
      get { return helperCount_; }
      set {
        helperCount_ = value;
      }
    }

    /// <summary>Field number for the "HelperMaxCount" field.</summary>
    public const int HelperMaxCountFieldNumber = 8;
    private int helperMaxCount_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int HelperMaxCount {
      get { return helperMaxCount_; }
      set {
        helperMaxCount_ = value;
      }
    }

    /// <summary>Field number for the "PlayerId" field.</summary>
    public const int PlayerIdFieldNumber = 9;
    private long playerId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long PlayerId {
      get { return playerId_; }
      set {
        playerId_ = value;
      }
    }

    /// <summary>Field number for the "MemberName" field.</summary>
    public const int MemberNameFieldNumber = 10;
    private string memberName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MemberName {
      get { return memberName_; }
      set {
        memberName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "Official" field.</summary>
    public const int OfficialFieldNumber = 11;
    /// <summary>
    /// Field 11, int32 under tag 88, which is (11 &lt;&lt; 3) | 0.
    /// </summary>
    private int official_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int Official {
      get { return official_; }
      set {
        official_ = value;
      }
    }

    /// <summary>Field number for the "TeamId" field.</summary>
    public const int TeamIdFieldNumber = 12;
    /// <summary>
    /// Field 12, int64 under tag 96, which is (12 &lt;&lt; 3) | 0.
    /// </summary>
    private long teamId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long TeamId {
      get { return teamId_; }
      set {
        teamId_ = value;
      }
    }

    /// <summary>Field number for the "MemberName2" field.</summary>
    public const int MemberName2FieldNumber = 13;
    /// <summary>
    /// Field 13, a string under tag 106, which is (13 &lt;&lt; 3) | 2 for the length-delimited wire
    /// type.
    /// </summary>
    private string memberName2_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string MemberName2 {
      get { return memberName2_; }
      set {
        memberName2_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The `as` cast yields null for any object of another type, and that null makes the typed
      // Equals return false.
      return Equals(other as GuildCustomizeInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GuildCustomizeInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same instance: the field comparison is skipped.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (GuildId != other.GuildId) return false;
      // Strings are compared by value with ==, so two separately built equal names match.
      if (GuildName != other.GuildName) return false;
      if (Level != other.Level) return false;
      if (JoinLevelLimit != other.JoinLevelLimit) return false;
      if (Content != other.Content) return false;
      // object.Equals returns true when both icons are null and false when only one is null;
      // otherwise it defers to GuildHeadIcon's own Equals.
      if (!object.Equals(HeadIcon, other.HeadIcon)) return false;
      if (HelperCount != other.HelperCount) return false;
      if (HelperMaxCount != other.HelperMaxCount) return false;
      if (PlayerId != other.PlayerId) return false;
      if (MemberName != other.MemberName) return false;
      if (Official != other.Official) return false;
      if (TeamId != other.TeamId) return false;
      if (MemberName2 != other.MemberName2) return false;
      // Unknown fields take part in equality, so two messages with identical known fields but
      // different unrecognised data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default field, so default fields add nothing,
      // just as they add nothing to the wire. Example: with only Level = 3 set, the result is 1 ^
      // 3 = 2, because int.GetHashCode returns the value itself.
      int hash = 1;
      if (GuildId != 0L) hash ^= GuildId.GetHashCode();
      if (GuildName.Length != 0) hash ^= GuildName.GetHashCode();
      if (Level != 0) hash ^= Level.GetHashCode();
      if (JoinLevelLimit != 0) hash ^= JoinLevelLimit.GetHashCode();
      if (Content.Length != 0) hash ^= Content.GetHashCode();
      if (headIcon_ != null) hash ^= HeadIcon.GetHashCode();
      if (HelperCount != 0) hash ^= HelperCount.GetHashCode();
      if (HelperMaxCount != 0) hash ^= HelperMaxCount.GetHashCode();
      if (PlayerId != 0L) hash ^= PlayerId.GetHashCode();
      if (MemberName.Length != 0) hash ^= MemberName.GetHashCode();
      if (Official != 0) hash ^= Official.GetHashCode();
      if (TeamId != 0L) hash ^= TeamId.GetHashCode();
      if (MemberName2.Length != 0) hash ^= MemberName2.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for logging and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based path, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes fields in ascending field-number order, each as a tag followed by its value; the
      // tag is (number << 3) | wireType. For example, GuildName is (2 << 3) | 2 = 18, and Level is
      // (3 << 3) | 0 = 24.
      if (GuildId != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(GuildId);
      }
      if (GuildName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(GuildName);
      }
      if (Level != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Level);
      }
      if (JoinLevelLimit != 0) {
        output.WriteRawTag(32);
        output.WriteInt32(JoinLevelLimit);
      }
      if (Content.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(Content);
      }
      // Tag 50 is (6 << 3) | 2. WriteMessage writes the sub-message's length before its bytes, and
      // that length is the figure ComputeMessageSize counts in CalculateSize.
      if (headIcon_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(HeadIcon);
      }
      if (HelperCount != 0) {
        output.WriteRawTag(56);
        output.WriteInt32(HelperCount);
      }
      if (HelperMaxCount != 0) {
        output.WriteRawTag(64);
        output.WriteInt32(HelperMaxCount);
      }
      if (PlayerId != 0L) {
        output.WriteRawTag(72);
        output.WriteInt64(PlayerId);
      }
      if (MemberName.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(MemberName);
      }
      if (Official != 0) {
        output.WriteRawTag(88);
        output.WriteInt32(Official);
      }
      if (TeamId != 0L) {
        output.WriteRawTag(96);
        output.WriteInt64(TeamId);
      }
      if (MemberName2.Length != 0) {
        output.WriteRawTag(106);
        output.WriteString(MemberName2);
      }
      // Unknown fields go last, after every known field, so data the parser did not recognise is
      // kept on re-serialisation.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must add up exactly what InternalWriteTo emits. Each "1 +" is the tag byte; every field
      // number here is at most 15, so each tag fits in a single byte.
      int size = 0;
      if (GuildId != 0L) {
        // Example: GuildId = 300 needs a two-byte varint (nine significant bits), giving 1 + 2 = 3
        // bytes. A negative id takes the full ten varint bytes.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(GuildId);
      }
      if (GuildName.Length != 0) {
        // ComputeStringSize counts the length prefix and the UTF-8 bytes. For "abc" that is 1 + 3
        // = 4, plus the tag byte, giving 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(GuildName);
      }
      if (Level != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Level);
      }
      if (JoinLevelLimit != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(JoinLevelLimit);
      }
      if (Content.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Content);
      }
      if (headIcon_ != null) {
        // ComputeMessageSize includes the nested message's length prefix as well as its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HeadIcon);
      }
      if (HelperCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(HelperCount);
      }
      if (HelperMaxCount != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(HelperMaxCount);
      }
      if (PlayerId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(PlayerId);
      }
      if (MemberName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MemberName);
      }
      if (Official != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Official);
      }
      if (TeamId != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(TeamId);
      }
      if (MemberName2.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(MemberName2);
      }
      if (_unknownFields != null) {
        // Adds the stored size of unrecognised fields, matching their write at the end of
        // InternalWriteTo.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GuildCustomizeInfo other) {
      // Merging from null leaves this instance untouched.
      if (other == null) {
        return;
      }
      // Only non-default values are copied over. A source whose GuildId is 0 leaves this GuildId
      // as it was, so merging can never reset a field to zero or "".
      if (other.GuildId != 0L) {
        GuildId = other.GuildId;
      }
      if (other.GuildName.Length != 0) {
        GuildName = other.GuildName;
      }
      if (other.Level != 0) {
        Level = other.Level;
      }
      if (other.JoinLevelLimit != 0) {
        JoinLevelLimit = other.JoinLevelLimit;
      }
      if (other.Content.Length != 0) {
        Content = other.Content;
      }
      // The icon is merged field by field rather than replaced. When this side has no icon, a new
      // empty one is created first, so the result never shares the other message's icon instance.
      if (other.headIcon_ != null) {
        if (headIcon_ == null) {
          HeadIcon = new global::Romsg.GuildHeadIcon();
        }
        HeadIcon.MergeFrom(other.HeadIcon);
      }
      if (other.HelperCount != 0) {
        HelperCount = other.HelperCount;
      }
      if (other.HelperMaxCount != 0) {
        HelperMaxCount = other.HelperMaxCount;
      }
      if (other.PlayerId != 0L) {
        PlayerId = other.PlayerId;
      }
      if (other.MemberName.Length != 0) {
        MemberName = other.MemberName;
      }
      if (other.Official != 0) {
        Official = other.Official;
      }
      if (other.TeamId != 0L) {
        TeamId = other.TeamId;
      }
      if (other.MemberName2.Length != 0) {
        MemberName2 = other.MemberName2;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing adds to the current contents and does not clear them first, so reading into a
      // filled instance overlays only the fields present in the input.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length limit, and that 0 ends
      // the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group; returning here leaves it for the enclosing group's
        // parser.
        if ((tag & 7) == 4) {
          return;
        }
        // Matches the full tag, not just the field number. A known field sent with an unexpected
        // wire type, such as field 1 as length-delimited (tag 10), falls to default and is kept as
        // an unknown field.
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If field 1 appears more than once, each later value overwrites the earlier one, so
            // the last one wins; the other scalar and string cases behave the same way.
            GuildId = input.ReadInt64();
            break;
          }
          case 18: {
            GuildName = input.ReadString();
            break;
          }
          case 24: {
            Level = input.ReadInt32();
            break;
          }
          case 32: {
            JoinLevelLimit = input.ReadInt32();
            break;
          }
          case 42: {
            Content = input.ReadString();
            break;
          }
          case 50: {
            // Repeated occurrences of field 6 merge into one icon instance instead of replacing
            // it; the instance is created on first sight.
            if (headIcon_ == null) {
              HeadIcon = new global::Romsg.GuildHeadIcon();
            }
            input.ReadMessage(HeadIcon);
            break;
          }
          case 56: {
            HelperCount = input.ReadInt32();
            break;
          }
          case 64: {
            HelperMaxCount = input.ReadInt32();
            break;
          }
          case 72: {
            PlayerId = input.ReadInt64();
            break;
          }
          case 82: {
            MemberName = input.ReadString();
            break;
          }
          case 88: {
            Official = input.ReadInt32();
            break;
          }
          case 96: {
            TeamId = input.ReadInt64();
            break;
          }
          case 106: {
            MemberName2 = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Three-field message with the same clone, equality, hash, size, write and parse pattern as
  /// GuildCustomizeInfo.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class AdventureGroupCustomizeInfo : pb::IMessage<AdventureGroupCustomizeInfo>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared static parser; each parse gets a new empty instance from the factory.
    /// </summary>
    private static readonly pb::MessageParser<AdventureGroupCustomizeInfo> _parser = new pb::MessageParser<AdventureGroupCustomizeInfo>(() => new AdventureGroupCustomizeInfo());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<AdventureGroupCustomizeInfo> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 20 in the same reflection descriptor's message list, directly after
      // GuildCustomizeInfo's 19.
      get { return global::Romsg.MGChatReflection.Descriptor.MessageTypes[20]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AdventureGroupCustomizeInfo() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AdventureGroupCustomizeInfo(AdventureGroupCustomizeInfo other) : this() {
      // Every field is a long or an immutable string, so copying the references yields a fully
      // independent copy.
      token_ = other.token_;
      playerName_ = other.playerName_;
      adventGroupName_ = other.adventGroupName_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public AdventureGroupCustomizeInfo Clone() {
      return new AdventureGroupCustomizeInfo(this);
    }

    /// <summary>Field number for the "Token" field.</summary>
    public const int TokenFieldNumber = 1;
    /// <summary>
    /// Field 1, int64 varint under tag 8.
    /// </summary>
    private long token_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public long Token {
      get { return token_; }
      set {
        token_ = value;
      }
    }

    /// <summary>Field number for the "PlayerName" field.</summary>
    public const int PlayerNameFieldNumber = 2;
    /// <summary>
    /// Field 2 under tag 18. Starts as "" and refuses null through the setter, so Length checks
    /// stay safe from null.
    /// </summary>
    private string playerName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PlayerName {
      get { return playerName_; }
      set {
        playerName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "AdventGroupName" field.</summary>
    public const int AdventGroupNameFieldNumber = 3;
    /// <summary>
    /// Field 3 under tag 26, which is (3 &lt;&lt; 3) | 2.
    /// </summary>
    private string adventGroupName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string AdventGroupName {
      get { return adventGroupName_; }
      set {
        adventGroupName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Objects of any other type become null through `as` and compare unequal.
      return Equals(other as AdventureGroupCustomizeInfo);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(AdventureGroupCustomizeInfo other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares the three known fields by value, then the unknown fields.
      if (Token != other.Token) return false;
      if (PlayerName != other.PlayerName) return false;
      if (AdventGroupName != other.AdventGroupName) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Same XOR scheme as GuildCustomizeInfo. Example: Token = 5 alone gives 1 ^ 5 = 4, since
      // long.GetHashCode of a small non-negative value equals that value.
      int hash = 1;
      if (Token != 0L) hash ^= Token.GetHashCode();
      if (PlayerName.Length != 0) hash ^= PlayerName.GetHashCode();
      if (AdventGroupName.Length != 0) hash ^= AdventGroupName.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes the fields in number order and skips defaults; a message with every field at its
      // default is written as zero bytes.
      if (Token != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(Token);
      }
      if (PlayerName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(PlayerName);
      }
      if (AdventGroupName.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AdventGroupName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo. Example: Token = 1 and PlayerName = "ab" give (1 + 1) + (1 + 1 +
      // 2) = 6 bytes.
      int size = 0;
      if (Token != 0L) {
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(Token);
      }
      if (PlayerName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PlayerName);
      }
      if (AdventGroupName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AdventGroupName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(AdventureGroupCustomizeInfo other) {
      // A null source changes nothing; after that, only non-default values overwrite this
      // instance's fields.
      if (other == null) {
        return;
      }
      if (other.Token != 0L) {
        Token = other.Token;
      }
      if (other.PlayerName.Length != 0) {
        PlayerName = other.PlayerName;
      }
      if (other.AdventGroupName.Length != 0) {
        AdventGroupName = other.AdventGroupName;
      }
      // Unrecognised data from both sides is combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Overlays parsed fields onto the existing contents without clearing them.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads until ReadTag returns 0, or returns early on an end-group tag.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          return;
        }
        // Any tag other than 8, 18 or 26, including a known field number with the wrong wire type,
        // is kept as an unknown field.
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Token = input.ReadInt64();
            break;
          }
          case 18: {
            PlayerName = input.ReadString();
            break;
          }
          case 26: {
            // A repeated field 3 overwrites the earlier value, so the last occurrence wins.
            AdventGroupName = input.ReadString();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
