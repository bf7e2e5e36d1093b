/*
 * Defines three protocol buffer message classes: one with a single bool, one with an enum plus a
 * bool, and one with four bools. Each class records which fields have been assigned in a private
 * bit mask. Getters fall back to a default when a field is unset, while the Has and Clear members
 * read and reset that presence. Writing goes from WriteTo through the library into
 * InternalWriteTo, which emits only present fields and then any preserved unknown fields. Parsing
 * goes from Parser or MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on
 * whole tag values, so CalculateSize, the written tags and the parsed cases must all stay in step.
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
  public sealed partial class SettingGuildIncrement : pb::IMessage<SettingGuildIncrement>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory builds an empty instance; parsing then fills it through
    /// InternalMergeFrom, so the instance starts with no presence bits set.
    /// </summary>
    private static readonly pb::MessageParser<SettingGuildIncrement> _parser = new pb::MessageParser<SettingGuildIncrement>(() => new SettingGuildIncrement());
    /// <summary>
    /// Stays null until a field with an unmatched tag is read or merged in; it is kept so such
    /// fields survive a parse-and-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence mask in which bit 1 marks DisableShowMyNews as assigned; no other bit is used in
    /// this class.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SettingGuildIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 in the reflection descriptor's message list; it must match this message's position
      // there, or reflection users such as the JSON output of ToString would describe the wrong
      // message.
      get { return global::Romsg.MGSettingIncrementReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingGuildIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingGuildIncrement(SettingGuildIncrement other) : this() {
      // Copying the mask keeps presence, so a clone of a message whose field was explicitly set to
      // false still writes that field.
      _hasBits0 = other._hasBits0;
      disableShowMyNews_ = other.disableShowMyNews_;
      // Unknown fields are cloned rather than shared, so later merges into the copy leave the
      // source unchanged.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingGuildIncrement Clone() {
      return new SettingGuildIncrement(this);
    }

    /// <summary>Field number for the "disable_show_my_news" field.</summary>
    public const int DisableShowMyNewsFieldNumber = 10;
    private bool disableShowMyNews_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool DisableShowMyNews {
      // An unset field reads as false, the same as an explicit false; only HasDisableShowMyNews
      // tells the two apart.
      get { if ((_hasBits0 & 1) != 0) { return disableShowMyNews_; } else { return DisableShowMyNewsDefaultValue; } }
      set {
        // Any assignment, including false, marks the field present, and it then costs two bytes on
        // the wire.
        _hasBits0 |= 1;
        disableShowMyNews_ = value;
      }
    }
    /// <summary>Gets whether the "disable_show_my_news" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasDisableShowMyNews {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "disable_show_my_news" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearDisableShowMyNews() {
      // Only the presence bit is cleared; the stored value stays but the getter hides it until the
      // next set overwrites it.
      _hasBits0 &= ~1;
    }
    private static readonly bool DisableShowMyNewsDefaultValue = false;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SettingGuildIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SettingGuildIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares through the getters, so an unset field and one set to false count as equal.
      if (DisableShowMyNews != other.DisableShowMyNews) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Unset and set-to-false hash alike, which keeps the hash consistent with Equals: 1 ^
      // false.GetHashCode() is 1 ^ 0 = 1, while true gives 1 ^ 1 = 0.
      if (HasDisableShowMyNews) hash ^= DisableShowMyNews.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering for debugging, which the DebuggerDisplay attribute on the class
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the library, which calls InternalWriteTo below with a write context.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasDisableShowMyNews) {
        // Tag 80 is field number 10 shifted left three bits with wire type 0 (varint): 10 << 3 | 0
        // = 80, which fits in one byte.
        output.WriteRawTag(80);
        output.WriteBool(DisableShowMyNews);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones, so bytes the parser did not recognize
        // are passed on.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasDisableShowMyNews) {
        // One tag byte plus one byte for the bool varint; this must agree with what
        // InternalWriteTo emits.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SettingGuildIncrement other) {
      // Merging null does nothing instead of throwing.
      if (other == null) {
        return;
      }
      // Only present fields overwrite, so an absent field in other never resets a value here, but
      // a present false does.
      if (other.HasDisableShowMyNews) {
        DisableShowMyNews = other.DisableShowMyNews;
      }
      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Goes through the library's parse context into InternalMergeFrom; values already set here
      // remain unless the stream carries those fields.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 ends a group; returning here hands control back to whatever is parsing the
      // enclosing group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          // Any unmatched tag is kept as an unknown field, including field 10 sent with a wire
          // type other than varint.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            // If field 10 appears several times, each read overwrites the last, so the final
            // occurrence wins.
            DisableShowMyNews = input.ReadBool();
            break;
          }
        }
      }
    }
  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SettingShowDetailInfoIncrement : pb::IMessage<SettingShowDetailInfoIncrement>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<SettingShowDetailInfoIncrement> _parser = new pb::MessageParser<SettingShowDetailInfoIncrement>(() => new SettingShowDetailInfoIncrement());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit 1 marks ShowDetailInfo and bit 2 marks Init as assigned, so each can be present without
    /// the other.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SettingShowDetailInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 in the same descriptor list; it must stay in step with the message order there.
      get { return global::Romsg.MGSettingIncrementReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingShowDetailInfoIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingShowDetailInfoIncrement(SettingShowDetailInfoIncrement other) : this() {
      // The mask is copied together with both backing values, so presence of each field carries
      // over to the copy.
      _hasBits0 = other._hasBits0;
      showDetailInfo_ = other.showDetailInfo_;
      init_ = other.init_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingShowDetailInfoIncrement Clone() {
      return new SettingShowDetailInfoIncrement(this);
    }

    /// <summary>Field number for the "show_detail_info" field.</summary>
    public const int ShowDetailInfoFieldNumber = 10;
    /// <summary>
    /// Value the getter returns while bit 1 is clear.
    /// </summary>
    private static readonly global::Romsg.ShowDetailInfoType ShowDetailInfoDefaultValue = global::Romsg.ShowDetailInfoType.NoShow;
    /// <summary>
    /// Starts at NoShow; the getter only exposes it once bit 1 is set.
    /// </summary>
    private global::Romsg.ShowDetailInfoType showDetailInfo_ = global::Romsg.ShowDetailInfoType.NoShow;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Romsg.ShowDetailInfoType ShowDetailInfo {
      // An unset field reads as NoShow, so only HasShowDetailInfo distinguishes it from an
      // explicit NoShow.
      get { if ((_hasBits0 & 1) != 0) { return showDetailInfo_; } else { return ShowDetailInfoDefaultValue; } }
      set {
        _hasBits0 |= 1;
        showDetailInfo_ = value;
      }
    }
    /// <summary>Gets whether the "show_detail_info" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasShowDetailInfo {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "show_detail_info" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearShowDetailInfo() {
      // Clears bit 1 only, leaving Init's bit alone; with both fields present, mask 3 becomes 2.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "init" field.</summary>
    public const int InitFieldNumber = 20;
    private static readonly bool InitDefaultValue = false;
    private bool init_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Init {
      // Init uses bit 2, so setting or clearing it never changes ShowDetailInfo's presence.
      get { if ((_hasBits0 & 2) != 0) { return init_; } else { return InitDefaultValue; } }
      set {
        _hasBits0 |= 2;
        init_ = value;
      }
    }
    /// <summary>Gets whether the "init" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasInit {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "init" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearInit() {
      // With both fields present, mask 3 & ~2 leaves 1, so ShowDetailInfo stays present.
      _hasBits0 &= ~2;
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SettingShowDetailInfoIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SettingShowDetailInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares the enums through the getters, so an unset field equals one explicitly set to
      // NoShow.
      if (ShowDetailInfo != other.ShowDetailInfo) return false;
      if (Init != other.Init) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Each field joins the hash only when present, and XOR makes the result independent of the
      // order in which fields are mixed in.
      if (HasShowDetailInfo) hash ^= ShowDetailInfo.GetHashCode();
      if (HasInit) hash ^= Init.GetHashCode();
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
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (HasShowDetailInfo) {
        output.WriteRawTag(80);
        // The enum goes out as its int value, so numbers with no named member still round-trip.
        output.WriteEnum((int) ShowDetailInfo);
      }
      if (HasInit) {
        // Field 20 gives tag 20 << 3 = 160, which needs two varint bytes: (160 & 0x7F) | 0x80 =
        // 160, then 160 >> 7 = 1.
        output.WriteRawTag(160, 1);
        output.WriteBool(Init);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasShowDetailInfo) {
        // The tag takes one byte, but the enum's varint length depends on its numeric value, so
        // its size is computed rather than fixed.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ShowDetailInfo);
      }
      if (HasInit) {
        // Two tag bytes (160, 1) plus one byte for the bool.
        size += 2 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SettingShowDetailInfoIncrement other) {
      // Null input leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Each field is copied only if present in other, so a message carrying only Init leaves
      // ShowDetailInfo here untouched.
      if (other.HasShowDetailInfo) {
        ShowDetailInfo = other.ShowDetailInfo;
      }
      if (other.HasInit) {
        Init = other.Init;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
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
          case 80: {
            // ReadEnum yields the raw int, and the cast keeps numbers that have no named member in
            // ShowDetailInfoType.
            ShowDetailInfo = (global::Romsg.ShowDetailInfoType) input.ReadEnum();
            break;
          }
          // The parser matches the decoded tag 160, not the two bytes that WriteRawTag(160, 1)
          // wrote.
          case 160: {
            Init = input.ReadBool();
            break;
          }
        }
      }
    }
  }

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SettingWildAFKInfoIncrement : pb::IMessage<SettingWildAFKInfoIncrement>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<SettingWildAFKInfoIncrement> _parser = new pb::MessageParser<SettingWildAFKInfoIncrement>(() => new SettingWildAFKInfoIncrement());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bits 1, 2, 4 and 8 mark DisAbleConsumeAFKTime, AutoBack, TimeBack and AutoCancel
    /// respectively.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SettingWildAFKInfoIncrement> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 3 in the reflection descriptor's message list.
      get { return global::Romsg.MGSettingIncrementReflection.Descriptor.MessageTypes[3]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingWildAFKInfoIncrement() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingWildAFKInfoIncrement(SettingWildAFKInfoIncrement other) : this() {
      // Copies all four presence bits in one assignment, then each backing value.
      _hasBits0 = other._hasBits0;
      disAbleConsumeAFKTime_ = other.disAbleConsumeAFKTime_;
      autoBack_ = other.autoBack_;
      timeBack_ = other.timeBack_;
      autoCancel_ = other.autoCancel_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SettingWildAFKInfoIncrement Clone() {
      return new SettingWildAFKInfoIncrement(this);
    }

    /// <summary>Field number for the "dis_able_consume_AFK_time" field.</summary>
    public const int DisAbleConsumeAFKTimeFieldNumber = 10;
    private static readonly bool DisAbleConsumeAFKTimeDefaultValue = false;
    private bool disAbleConsumeAFKTime_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool DisAbleConsumeAFKTime {
      // Bit 1 guards this field; unset reads as false.
      get { if ((_hasBits0 & 1) != 0) { return disAbleConsumeAFKTime_; } else { return DisAbleConsumeAFKTimeDefaultValue; } }
      set {
        _hasBits0 |= 1;
        disAbleConsumeAFKTime_ = value;
      }
    }
    /// <summary>Gets whether the "dis_able_consume_AFK_time" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasDisAbleConsumeAFKTime {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "dis_able_consume_AFK_time" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearDisAbleConsumeAFKTime() {
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "auto_back" field.</summary>
    public const int AutoBackFieldNumber = 20;
    private static readonly bool AutoBackDefaultValue = false;
    private bool autoBack_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AutoBack {
      // Bit 2 guards AutoBack, independent of the other three flags.
      get { if ((_hasBits0 & 2) != 0) { return autoBack_; } else { return AutoBackDefaultValue; } }
      set {
        _hasBits0 |= 2;
        autoBack_ = value;
      }
    }
    /// <summary>Gets whether the "auto_back" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasAutoBack {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "auto_back" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAutoBack() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "time_back" field.</summary>
    public const int TimeBackFieldNumber = 30;
    private static readonly bool TimeBackDefaultValue = false;
    private bool timeBack_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool TimeBack {
      // Bit 4 guards TimeBack.
      get { if ((_hasBits0 & 4) != 0) { return timeBack_; } else { return TimeBackDefaultValue; } }
      set {
        _hasBits0 |= 4;
        timeBack_ = value;
      }
    }
    /// <summary>Gets whether the "time_back" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasTimeBack {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "time_back" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearTimeBack() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "auto_cancel" field.</summary>
    public const int AutoCancelFieldNumber = 40;
    private static readonly bool AutoCancelDefaultValue = false;
    private bool autoCancel_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool AutoCancel {
      // Bit 8 guards AutoCancel, the highest bit this mask uses.
      get { if ((_hasBits0 & 8) != 0) { return autoCancel_; } else { return AutoCancelDefaultValue; } }
      set {
        _hasBits0 |= 8;
        autoCancel_ = value;
      }
    }
    /// <summary>Gets whether the "auto_cancel" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasAutoCancel {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "auto_cancel" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearAutoCancel() {
      // With all four fields present (mask 15), clearing AutoCancel leaves 15 & ~8 = 7.
      _hasBits0 &= ~8;
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SettingWildAFKInfoIncrement);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SettingWildAFKInfoIncrement other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each comparison goes through a getter, so unset and false match for every one of the four
      // flags.
      if (DisAbleConsumeAFKTime != other.DisAbleConsumeAFKTime) return false;
      if (AutoBack != other.AutoBack) return false;
      if (TimeBack != other.TimeBack) return false;
      if (AutoCancel != other.AutoCancel) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Only fields that are true change the hash; for example, AutoBack and TimeBack both true
      // give 1 ^ 1 ^ 1 = 1.
      if (HasDisAbleConsumeAFKTime) hash ^= DisAbleConsumeAFKTime.GetHashCode();
      if (HasAutoBack) hash ^= AutoBack.GetHashCode();
      if (HasTimeBack) hash ^= TimeBack.GetHashCode();
      if (HasAutoCancel) hash ^= AutoCancel.GetHashCode();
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
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order: 10, 20, 30, 40.
      if (HasDisAbleConsumeAFKTime) {
        output.WriteRawTag(80);
        output.WriteBool(DisAbleConsumeAFKTime);
      }
      if (HasAutoBack) {
        output.WriteRawTag(160, 1);
        output.WriteBool(AutoBack);
      }
      if (HasTimeBack) {
        // Field 30 gives tag 240, encoded as (240 & 0x7F) | 0x80 = 240, then 240 >> 7 = 1.
        output.WriteRawTag(240, 1);
        output.WriteBool(TimeBack);
      }
      if (HasAutoCancel) {
        // Field 40 gives tag 40 << 3 = 320, encoded as (320 & 0x7F) | 0x80 = 192, then 320 >> 7 =
        // 2.
        output.WriteRawTag(192, 2);
        output.WriteBool(AutoCancel);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasDisAbleConsumeAFKTime) {
        size += 1 + 1;
      }
      if (HasAutoBack) {
        // Fields 20, 30 and 40 each need two tag bytes plus one value byte; with all four present
        // the total is 2 + 3 + 3 + 3 = 11 bytes before unknown fields.
        size += 2 + 1;
      }
      if (HasTimeBack) {
        size += 2 + 1;
      }
      if (HasAutoCancel) {
        size += 2 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SettingWildAFKInfoIncrement other) {
      // A null source is ignored.
      if (other == null) {
        return;
      }
      // Each flag is copied only when present in other, so a partial message updates just the
      // flags it carries.
      if (other.HasDisAbleConsumeAFKTime) {
        DisAbleConsumeAFKTime = other.DisAbleConsumeAFKTime;
      }
      if (other.HasAutoBack) {
        AutoBack = other.AutoBack;
      }
      if (other.HasTimeBack) {
        TimeBack = other.TimeBack;
      }
      if (other.HasAutoCancel) {
        AutoCancel = other.AutoCancel;
      }
      // Unknown fields from other are added to those already held here.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Stops at an end-group tag, as in the other two parsers.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unmatched tags, including the known field numbers arriving with a non-varint wire
            // type, are kept as unknown fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 80: {
            DisAbleConsumeAFKTime = input.ReadBool();
            break;
          }
          case 160: {
            AutoBack = input.ReadBool();
            break;
          }
          // Case 240 is the decoded tag for field 30, written as the bytes 240, 1.
          case 240: {
            TimeBack = input.ReadBool();
            break;
          }
          // Case 320 is the decoded tag for field 40, written as the bytes 192, 2.
          case 320: {
            AutoCancel = input.ReadBool();
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
